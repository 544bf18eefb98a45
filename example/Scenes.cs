// The game's three scenes, built as their scene files would hold them: the objects, their components, the
// inspector's settings and the buttons' and sliders' calls, with blank placeholder art and silent
// placeholder sound made in code.
using System;
using System.Collections.Generic;
using System.Reflection;
using StandIn;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Keyed by object rather than by name, so the two BackButton objects, on SettingsScreen and on
    /// CreditScreen, each keep their own call. The map is never cleared: entries for objects of an
    /// earlier scene load stay but are not reached, since Find only returns objects still shown.
    /// </summary>
    static readonly Dictionary<GameObject, Action> buttons = new Dictionary<GameObject, Action>();
    static readonly Dictionary<GameObject, Action<float>> sliders = new Dictionary<GameObject, Action<float>>();
    /// <summary>
    /// Made once by Register and shared by every build of Menu, in the order the group names were
    /// passed to Engine.Mixer.
    /// </summary>
    static AudioMixerGroup[] mixerGroups;

    public static void Register()
    {
        // Engine.Mixer keeps the order of the names, so index 0 is SFX, 1 Audio, 2 Vocals and 3
        // Master, which is the order BuildMenu reads. Register must run before Engine.Start,
        // because Start's first load looks the scene up by name.
        mixerGroups = Engine.Mixer("Mixer", "SFX", "Audio", "Vocals", "Master");
        Engine.Scene("Menu", BuildMenu);
        Engine.Scene("SongSelect", BuildSongSelect);
        Engine.Scene("Main", BuildMain);
    }

    public static void Click(string name)
    {
        // GameObject.Find walks only active scene objects, in Engine.Shown order, so a button
        // under an inactive screen, or on a prefab, is reported as missing. When two shown objects
        // share a name, the one whose root was created first wins.
        GameObject button = GameObject.Find(name);
        if (button != null && buttons.TryGetValue(button, out Action click)) click();
        else Console.WriteLine($"No button '{name}' on screen");
    }

    public static void Slide(string name, float value)
    {
        GameObject slider = GameObject.Find(name);
        if (slider != null && sliders.TryGetValue(slider, out Action<float> change)) change(value);
        else Console.WriteLine($"No slider '{name}' on screen");
    }

    static void BuildMenu()
    {
        // Engine.Load holds every Awake until the whole scene is built, so GameManager already
        // sees these groups and all the calls wired below when its Awake runs.
        GameManager manager = Make("GameManager").AddComponent<GameManager>();
        manager.sfxMixerGroup = mixerGroups[0];
        manager.audioMixerGroup = mixerGroups[1];
        manager.vocalsMixerGroup = mixerGroups[2];
        manager.MasterMixerGroup = mixerGroups[3];

        GameObject mainMenu = Make("MainMenu");
        // Each button becomes a child of its screen, so setting the screen inactive also hides its
        // buttons from Click.
        Button(mainMenu, "StartButton", manager.StartButton);
        Button(mainMenu, "SettingsButton", manager.SettingsButton);
        Button(mainMenu, "CreditsButton", manager.CreditsButton);
        Button(mainMenu, "QuitButton", manager.QuitButton);

        GameObject settings = Make("SettingsScreen");
        Slider(settings, "SFXSlider", manager.ChangeSFXVolume);
        Slider(settings, "VocalsSlider", manager.ChangeVocalsVolume);
        Slider(settings, "AudioSlider", manager.ChangeAudioVolume);
        Slider(settings, "MasterSlider", manager.ChangeMasterVolume);
        Button(settings, "BackButton", manager.BackButton);

        // This is the second BackButton; both call manager.BackButton, so whichever one Find
        // picks, the call is the same.
        Button(Make("CreditScreen"), "BackButton", manager.BackButton);
    }

    static void BuildSongSelect()
    {
        TimeButtonController controller = Make("TimeButtonController").AddComponent<TimeButtonController>();
        GameObject easterEgg = Make("EasterEggImage");
        easterEgg.AddComponent<SpriteRenderer>().sprite = Engine.Sprite("easter_egg", 4f, 4f);
        // Set reaches private serialized fields through reflection, while the public
        // timeTillEasterEggDestroy below is assigned directly.
        Set(controller, "easterEggImage", easterEgg);
        controller.timeTillEasterEggDestroy = 3f;

        // Passing null leaves these buttons as roots, so they can be clicked whenever the scene is
        // loaded.
        Button(null, "PastButton", controller.PastButton);
        Button(null, "CurrentButton", controller.CurrentButton);
        Button(null, "FutureButton", controller.FutureButton);
        Button(null, "EasterEgg", controller.EasterEgg);
    }

    static void BuildMain()
    {
        // A prefab is an asset. AddComponent on it sends no Awake, and it never gets Start or
        // Update; only the copies that Instantiate makes are woken.
        GameObject word = Engine.Prefab("Word");
        // The field points at a component inside the prefab, so Instantiate points each copy's
        // field at that copy's own TextMeshPro.
        Set(word.AddComponent<WordDisplay>(), "textMesh", word.AddComponent<TextMeshPro>());
        ParticleSystem particles = Engine.Prefab("CollectParticles").AddComponent<ParticleSystem>();
        particles.main.duration = 0.5f;
        particles.main.startLifetime.constantMax = 0.5f;

        GameObject camera = Make("Main Camera", 0f, 0f, -10f);
        camera.AddComponent<Camera>().orthographicSize = 5f;
        camera.AddComponent<CameraShake>();
        RowSpawner spawner = camera.AddComponent<RowSpawner>();
        Set(spawner, "wordPrefab", word);
        Set(spawner, "collectParticlePrefab", particles);
        // Clip lengths are in seconds; for example, both September clips last 215 s.
        Set(spawner, "oldInstrumental", Engine.Clip("september_instrumental", 215f));
        Set(spawner, "oldLyrics", Engine.Clip("september_lyrics", 215f));
        Set(spawner, "nowInstrumental", Engine.Clip("california_girls_instrumental", 234f));
        Set(spawner, "futureInstrumental", Engine.Clip("waiting_for_love_instrumental", 230f));
        Set(spawner, "futureLyrics", Engine.Clip("waiting_for_love_lyrics", 230f));
        Set(spawner, "oldPlayerSprite", Engine.Sprite("car_old", 1f, 2f));
        Set(spawner, "nowPlayerSprite", Engine.Sprite("car_now", 1f, 2f));
        Set(spawner, "futurePlayerSprite", Engine.Sprite("car_future", 1f, 2f));
        Set(spawner, "successSound", Engine.Clip("success", 0.5f));
        Set(spawner, "errorSound", Engine.Clip("error", 0.5f));
        Set(spawner, "popSound", Engine.Clip("pop", 0.2f));

        GameObject car = Make("Car", 0f, -3f, 0f);
        car.AddComponent<SpriteRenderer>();
        Set(car.AddComponent<CarController>(), "laneChangeSound", Engine.Clip("lane_change", 0.3f));

        AudioManager audio = Make("AudioManager").AddComponent<AudioManager>();
        Set(audio, "engineStartupSound", Engine.Clip("engine_startup", 2f));
        Set(audio, "drivingSound", Engine.Clip("driving_loop", 4f));

        WordAudioManager wordAudio = Make("WordAudioManager").AddComponent<WordAudioManager>();
        // Each array holds one 0.5 s clip per row of that era's song data, in row order, so index
        // i belongs to row i.
        Set(wordAudio, "septemberWordClips", WordClips(Theme.Old));
        Set(wordAudio, "californiaGirlsWordClips", WordClips(Theme.Now));
        Set(wordAudio, "aviciiWordClips", WordClips(Theme.Future));

        GameObject score = Make("Score", 0f, 4f, 0f);
        Set(score.AddComponent<GameScore>(), "scoreText", score.AddComponent<TextMeshProUGUI>());

        BackgroundSpawner backgrounds = Make("Backgrounds").AddComponent<BackgroundSpawner>();
        Set(backgrounds, "oldBackgroundPrefabs", Backgrounds("old"));
        Set(backgrounds, "nowBackgroundPrefabs", Backgrounds("now"));
        Set(backgrounds, "futureBackgroundPrefabs", Backgrounds("future"));
        // The value goes in boxed, and FieldInfo.SetValue only accepts it if it matches the
        // field's type.
        Set(backgrounds, "initialSpawnCount", 3);

        GameObject road = Make("Road");
        road.AddComponent<SpriteRenderer>().sprite = Engine.Sprite("road", 6f, 20f);
        road.AddComponent<RoadScroller>();
    }

    /// <summary>
    /// The GameObject constructor adds the object to Engine.roots, so everything made here belongs
    /// to the scene being built and is removed at the next load unless it is kept.
    /// </summary>
    static GameObject Make(string name, float x = 0f, float y = 0f, float z = 0f)
    {
        var go = new GameObject(name);
        go.transform.position = new Vector3(x, y, z);
        return go;
    }

    /// <summary>
    /// A button is a bare object with no UI component; its click exists only as an entry in the
    /// buttons map.
    /// </summary>
    static void Button(GameObject screen, string name, Action click)
    {
        GameObject button = Make(name);
        if (screen != null) button.transform.SetParent(screen.transform);
        buttons[button] = click;
    }

    /// <summary>
    /// Unlike Button, screen must not be null here, because its transform is read without a check.
    /// </summary>
    static void Slider(GameObject screen, string name, Action<float> change)
    {
        GameObject slider = Make(name);
        slider.AddComponent<Slider>();
        slider.transform.SetParent(screen.transform);
        sliders[slider] = change;
    }

    // The inspector's part: a serialized field, private or not.
    static void Set(Component target, string field, object value)
    {
        // GetField only sees the runtime type's own fields and the public fields it inherits, not
        // private fields of base classes. A misspelt or unseen name gives null, and SetValue then
        // throws a NullReferenceException in the middle of the scene build.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    }

    // One clip for each row of the era's song, named after its word.
    static AudioClip[] WordClips(Theme theme) =>
        SongDataManager.GetSongData(theme).rows.ConvertAll(row => Engine.Clip(row.correctWord, 0.5f)).ToArray();

    /// <summary>
    /// Makes three prefabs per era, for example old_background_1 to old_background_3, each holding
    /// an 18 by 10 sprite. Being prefabs, none of them is shown or woken until it is copied.
    /// </summary>
    static List<GameObject> Backgrounds(string era)
    {
        var prefabs = new List<GameObject>();
        for (int i = 1; i <= 3; i++)
        {
            GameObject prefab = Engine.Prefab($"{era}_background_{i}");
            prefab.AddComponent<SpriteRenderer>().sprite = Engine.Sprite($"{era}_background_{i}", 18f, 10f);
            prefabs.Add(prefab);
        }
        return prefabs;
    }
}
