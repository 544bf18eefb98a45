/*
 * Drives the Menu and SongSelect scenes through typed commands and checks which objects can be
 * found by name, the active scene, the quit flag and the saved era. Each test begins with
 * Game.Start, which resets the engine, so nothing carries over between tests, while each later
 * Game.Run continues from the state the earlier calls left.
 */
using StandIn;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MenuTests
{
    /// <summary>
    /// Exactly the named one of the three menu screens must be found, and neither of the others.
    /// </summary>
    static void AssertOnlyScreen(string shown)
    {
        foreach (string screen in new[] { "MainMenu", "SettingsScreen", "CreditScreen" })
        {
            Assert.Equal(screen == shown, GameObject.Find(screen) != null);
        }
    }

    [Fact]
    public void SettingsCreditsAndBackShowOneScreen()
    {
        Game.Start();
        AssertOnlyScreen("MainMenu");

        Game.Run("click SettingsButton");
        AssertOnlyScreen("SettingsScreen");

        Game.Run("click BackButton", "click CreditsButton");
        AssertOnlyScreen("CreditScreen");

        Game.Run("click BackButton");
        AssertOnlyScreen("MainMenu");
    }

    [Fact]
    public void StartGoesToTheSongSelect()
    {
        Game.Start("click StartButton");

        Assert.Equal("SongSelect", SceneManager.GetActiveScene().name);
        Assert.NotNull(GameObject.Find("PastButton"));
        Assert.Null(GameObject.Find("MainMenu"));
    }

    [Fact]
    public void QuitEndsTheProgram()
    {
        Game.Start("click SettingsButton");
        Assert.False(Engine.Quit);

        Game.Run("click BackButton", "click QuitButton");

        Assert.True(Engine.Quit);
    }

    [Fact]
    public void EscapeGoesBackToTheMenuFromEveryScene()
    {
        Game.Start("click StartButton", "press Escape");
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);

        // The one-second wait gives the era choice 60 frames to take effect before Escape, so the
        // car must be gone afterwards.
        Game.Run("click StartButton", "click PastButton", "wait 1", "press Escape");
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
        Assert.Null(GameObject.Find("Car"));
        AssertOnlyScreen("MainMenu");
    }

    [Fact]
    public void TheEasterEggShowsAndHidesAfterItsTime()
    {
        Game.Start("click StartButton");
        Assert.Null(GameObject.Find("EasterEggImage"));

        // The click takes one frame and the wait 168 more, about 2.82 s, when the image is found;
        // 18 frames later, about 3.12 s, it is gone.
        Game.Run("click EasterEgg", "wait 2.8");
        Assert.NotNull(GameObject.Find("EasterEggImage"));

        Game.Run("wait 0.3");
        Assert.Null(GameObject.Find("EasterEggImage"));
    }

    [Fact]
    public void TheSavedEraIsReadBackAndAnUnknownOneIsOld()
    {
        // Engine.Start cleared the saved prefs, so nothing is saved and the era reads as Old; the
        // saved text then matches whatever its case, and an unknown one falls back to Old.
        Game.Start();
        GameManager manager = Object.FindObjectOfType<GameManager>();
        Assert.Equal(Theme.Old, manager.GetSavedTheme());

        PlayerPrefs.SetString("SelectedTheme", "future");
        Assert.Equal(Theme.Future, manager.GetSavedTheme());

        PlayerPrefs.SetString("SelectedTheme", "Medieval");
        Assert.Equal(Theme.Old, manager.GetSavedTheme());
    }
}
