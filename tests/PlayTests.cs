/*
 * Plays a song from the choice of era onwards, checking the scene, car, word rows, lane changes,
 * scoring, sounds and road through object state and the printed sound lines. Each test starts
 * fresh through Game.Start, and Game.FirstRow gives the first three word objects in the order they
 * are shown.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class PlayTests
{
    /// <summary>
    /// Each era button must lead to the Main scene with that era, its car sprite, and its first
    /// lyric as the one correct word of the first row; by 2.5 s that row exists.
    /// </summary>
    [Theory]
    [InlineData("PastButton", Theme.Old, "Do", "car_old")]
    [InlineData("CurrentButton", Theme.Now, "I", "car_now")]
    [InlineData("FutureButton", Theme.Future, "we", "car_future")]
    public void AnEraStartsMainWithItsSongAndCar(string button, Theme era, string firstLyric, string carSprite)
    {
        Game.Start("click StartButton", "click " + button, "wait 2.5");

        Assert.Equal("Main", SceneManager.GetActiveScene().name);
        Assert.Equal(era, Object.FindObjectOfType<RowSpawner>().GetSelectedTheme());
        Assert.Equal(carSprite, GameObject.Find("Car").GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal(firstLyric, Game.FirstRow().Single(word => word.IsCorrect()).GetComponent<TextMeshPro>().text);
    }

    [Fact]
    public void RowsComeAfterTheLyricsDelayWithTheRightWordGreenAndGoPastTheCar()
    {
        Game.Start("click StartButton", "click PastButton", "wait 1.9");
        // No row at 1.9 s but one at 2.1 s, so the first row appears in that window.
        Assert.Null(GameObject.Find("WordRow_0"));

        string printed = Game.Run("wait 0.2");
        Transform row = GameObject.Find("WordRow_0").transform;
        List<TextMeshPro> words = Game.FirstRow().ConvertAll(word => word.GetComponent<TextMeshPro>());
        Assert.Equal(new[] { -2f, 0f, 2f }, words.Select(word => word.transform.position.x));
        // The right word is the only fully green one; the other two are red and have different
        // texts.
        TextMeshPro right = Assert.Single(words, word => word.color.g == 1f);
        Assert.Equal("Do", right.text);
        Assert.Equal(3f, right.fontSize);
        Assert.Equal(2, words.Where(word => word.color.r == 1f && word.color.g == 0f).Select(word => word.text).Distinct().Count());
        Assert.Contains("audio delay: 0.4)", printed);

        float y = row.position.y;
        Game.Run("wait 0.5");
        // Half a second later the row is about 2.5 lower, about 5 units a second within 0.1; the
        // words keep their places on the row and stay opaque, and their scale stays within 1 to
        // 1.05, rising above 1 after 0.3 s more.
        Assert.Equal(y - 2.5f, row.position.y, 0.1f);
        Assert.Equal(new[] { -2f, 0f, 2f }, words.Select(word => word.transform.localPosition.x));
        Assert.All(words, word => Assert.Equal(row.position.y, word.transform.position.y));
        Assert.All(words, word => Assert.Equal(1f, word.color.a));
        Assert.All(words, word => Assert.InRange(word.transform.localScale.x, 1f, 1.05f));

        Game.Run("wait 0.3");
        Assert.All(words, word => Assert.InRange(word.transform.localScale.x, 1.001f, 1.05f));

        Game.Run("wait 3.5");
        Assert.Null(GameObject.Find("WordRow_0"));
        Assert.NotNull(GameObject.Find("WordRow_1"));
    }

    [Fact]
    public void TheCarChangesLaneWithTheKeysAndStopsAtTheEdges()
    {
        Game.Start("click StartButton", "click PastButton");
        CarController car = Object.FindObjectOfType<CarController>();

        // From the middle lane, D and then RightArrow each move the car one lane right, to lane 2
        // at x 2, each with a lane-change sound on SFX at volume 0.6.
        string printed = Game.Run("press D", "wait 1", "press RightArrow", "wait 1");
        Assert.Contains("[Sound] one shot lane_change on SFX (volume 0.60", printed);
        Assert.Equal(2, car.GetCurrentLane());
        Assert.Equal(2f, car.transform.position.x);

        // Holding A for a second brings it to lane 0 at x -2, and holding LeftArrow there leaves
        // it at 0.
        Game.Run("hold A 1", "wait 0.5");
        Assert.Equal(0, car.GetCurrentLane());
        Assert.Equal(-2f, car.transform.position.x);

        Game.Run("hold LeftArrow 1");
        Assert.Equal(0, car.GetCurrentLane());
    }

    [Fact]
    public void TheRightWordScoresAPoint()
    {
        Game.Start("click StartButton", "click PastButton", "wait 2.5");
        WordDisplay right = Game.FirstRow().Single(word => word.IsCorrect());

        // SteerTo assumes the middle lane, which is where a fresh start leaves the car.
        string printed = Game.Run(Game.SteerTo(right.transform.position.x), "wait 1");

        int pop = printed.IndexOf("[Sound] one shot pop on SFX");
        // The pop must be printed, and no later than the success sound.
        Assert.InRange(pop, 0, printed.IndexOf("[Sound] one shot success on SFX"));
        Assert.Contains("[Sound] one shot Do on Vocals", printed);
        Assert.Equal(1, Object.FindObjectOfType<GameScore>().GetScore());
        Assert.Equal("Score: 1", GameObject.Find("Score").GetComponent<TextMeshProUGUI>().text);
        // Compared with == rather than NotNull, as Unity objects are, so a destroyed word counts
        // as null: it still exists one second after the hit and is gone a second later.
        Assert.True(right != null);
        Assert.NotNull(GameObject.Find("CollectParticles"));

        Game.Run("wait 1");
        Assert.True(right == null);
        Assert.Null(GameObject.Find("CollectParticles"));
    }

    [Fact]
    public void AWrongWordScoresNothing()
    {
        Game.Start("click StartButton", "click PastButton", "wait 2.5");
        WordDisplay wrong = Game.FirstRow().First(word => !word.IsCorrect());

        string printed = Game.Run(Game.SteerTo(wrong.transform.position.x), "wait 2");

        int pop = printed.IndexOf("[Sound] one shot pop on SFX");
        // The pop must come before the error sound, and no success sound may appear.
        Assert.InRange(pop, 0, printed.IndexOf("[Sound] one shot error on SFX"));
        Assert.DoesNotContain("success", printed);

        Assert.True(wrong == null);
        Assert.Equal(0, Object.FindObjectOfType<GameScore>().GetScore());
    }

    [Fact]
    public void TheRoadScrollsAndWraps()
    {
        Game.Start("click StartButton", "click PastButton", "wait 1");
        Transform road = GameObject.Find("Road").transform;
        // The road's z is near -5 after one second and between 7 and 8 after 1.5 s more.
        Assert.InRange(road.position.z, -5.5f, -4.5f);

        Game.Run("wait 1.5");
        Assert.InRange(road.position.z, 7f, 8f);
    }
}
