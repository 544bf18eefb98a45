/*
 * Persists across scenes and holds the audio mixer groups, the slider-driven volume controls and
 * the main menu navigation. In the Menu scene, Start finds the menu panels and sliders by object
 * name and shows only the main menu. The button methods then switch which panel is active. Update
 * returns to Menu on Escape from any scene, and GetSavedTheme reads the theme choice stored in
 * PlayerPrefs.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.SceneManagement;
using UnityEngine.Audio;


public class GameManager : MonoBehaviour
{
    public AudioMixerGroup sfxMixerGroup;
    public AudioMixerGroup audioMixerGroup;
    public AudioMixerGroup vocalsMixerGroup;
    public AudioMixerGroup MasterMixerGroup;


    private Slider sfxSlider;
    private Slider audioSlider;
    private Slider vocalsSlider;
    private Slider masterSlider;

    private GameObject MainMenuUI;
    private GameObject SettingsUI;
    private GameObject CreditsUI;

    private int count = 0;

    private void Start()
    {
        DontDestroyOnLoad(this);
        Application.targetFrameRate = 120;
        
        if (SceneManager.GetActiveScene().name == "Menu"){
            MainMenuUI = GameObject.Find("MainMenu");
            SettingsUI = GameObject.Find("SettingsScreen");
            CreditsUI = GameObject.Find("CreditScreen");

            // GameObject.Find returns only active objects, so these named objects must exist and
            // be active when Start runs.
            sfxSlider = GameObject.Find("SFXSlider").GetComponent<Slider>();
            vocalsSlider = GameObject.Find("VocalsSlider").GetComponent<Slider>();
            audioSlider = GameObject.Find("AudioSlider").GetComponent<Slider>();
            masterSlider = GameObject.Find("MasterSlider").GetComponent<Slider>();

            MainMenuUI.SetActive(true);
            SettingsUI.SetActive(false);
            CreditsUI.SetActive(false);
        }
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape)){
            SceneManager.LoadScene("Menu");
        }

        if (SceneManager.GetActiveScene().name == "Main"){
            SetTime();
        }
    }

    void SetTime()
    {
        // The count field makes the saved theme log only on the first Update in the Main scene.
        if (count == 0)
        {
            Debug.Log(PlayerPrefs.GetString("SelectedTheme"));
            count++;
        }
    }

    public void ChangeSFXVolume(float sliderValue)
    {
        // Converts a linear slider value to decibels: 1 gives 0 dB, 0.5 gives about -6 dB and 0.1
        // gives -20 dB, while 0 gives negative infinity.
        sfxMixerGroup.audioMixer.SetFloat("SFXVolume", Mathf.Log10(sliderValue)*20);
    }

    public void ChangeVocalsVolume(float sliderValue)
    {
        sfxMixerGroup.audioMixer.SetFloat("VocalsVolume", Mathf.Log10(sliderValue)*20);
    }

    public void ChangeAudioVolume(float sliderValue)
    {
        sfxMixerGroup.audioMixer.SetFloat("AudioVolume", Mathf.Log10(sliderValue)*20);
    }

    public void ChangeMasterVolume(float sliderValue)
    {
        MasterMixerGroup.audioMixer.SetFloat("MasterVolume", Mathf.Log10(sliderValue)*20);
    }

    public void StartButton()
    {
        SceneManager.LoadScene("SongSelect");
    }

    public void SettingsButton()
    {
        MainMenuUI.SetActive(false);
        SettingsUI.SetActive(true);
        CreditsUI.SetActive(false);
    }

    public void CreditsButton()
    {
        MainMenuUI.SetActive(false);
        SettingsUI.SetActive(false);
        CreditsUI.SetActive(true);
    }

    public void BackButton()
    {
        MainMenuUI.SetActive(true);
        SettingsUI.SetActive(false);
        CreditsUI.SetActive(false);
    }

    public void QuitButton()
    {
        Application.Quit();
    }
    
    /// <summary>
    /// Get the saved theme preference, defaults to Old if not set
    /// </summary>
    public Theme GetSavedTheme()
    {
        string themeStr = PlayerPrefs.GetString("SelectedTheme", Theme.Old.ToString());
        // Parsing ignores case, and any stored text that does not parse as a Theme falls back to
        // Old.
        if (Enum.TryParse<Theme>(themeStr, true, out Theme theme))
        {
            return theme;
        }
        return Theme.Old;
    }
}
