/*
 * Shows an easter-egg image for a set number of seconds and then hides it. The three buttons each
 * save a theme string under the "SelectedTheme" PlayerPrefs key and then load the "Main" scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class TimeButtonController : MonoBehaviour
{
    [SerializeField] private GameObject easterEggImage;
    private float timer = 0.0f;
    public float timeTillEasterEggDestroy;
    private bool startTimer = false;

    void Start()
    {
        easterEggImage.SetActive(false);
    }
    
    void Update()
    {
        if (startTimer == true)
        {
            timer += Time.deltaTime;

            // If timeTillEasterEggDestroy is zero or negative, the image hides on the first frame
            // after EasterEgg is called.
            if (timer >= timeTillEasterEggDestroy)
            {
                easterEggImage.SetActive(false);
                startTimer = false;
                timer = 0f;
            }
        }
    }
    
    public void EasterEgg()
    {
        easterEggImage.SetActive(true);
        // The timer is reset only when it expires, so calling this again while the image is
        // showing does not extend how long it stays visible.
        startTimer = true;
    }
    
    public void PastButton()
    {
        PlayerPrefs.SetString("SelectedTheme", "Old");
        SceneManager.LoadScene("Main");
    }

    public void CurrentButton()
    {
        PlayerPrefs.SetString("SelectedTheme", "Now");
        SceneManager.LoadScene("Main");
    }

    public void FutureButton()
    {
        PlayerPrefs.SetString("SelectedTheme", "Future");
        SceneManager.LoadScene("Main");
    }
}
