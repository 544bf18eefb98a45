/*
 * Drives the game through scripted clicks and waits, and checks the scrolling backgrounds and the
 * camera by reading the objects the engine has on screen. Backgrounds() collects the background
 * sprites sorted by height, and AssertStackedEdgeToEdge is reapplied after every wait.
 */
using System.Collections.Generic;
using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;

public class SceneryTests
{
    // The backgrounds on screen, bottom to top.
    static List<SpriteRenderer> Backgrounds() => Engine.Shown()
        .Select(shown => shown.obj.GetComponent<SpriteRenderer>())
        .Where(renderer => renderer != null && renderer.sprite.name.Contains("background"))
        .OrderBy(renderer => renderer.transform.position.y).ToList();

    /// <summary>
    /// Checks that each background's top edge meets the next one's bottom edge. It passes trivially
    /// for zero or one background, and the 0.001 tolerance allows for rounding.
    /// </summary>
    static void AssertStackedEdgeToEdge(List<SpriteRenderer> backgrounds)
    {
        for (int i = 1; i < backgrounds.Count; i++)
        {
            Assert.Equal(backgrounds[i - 1].bounds.max.y, backgrounds[i].bounds.min.y, 0.001f);
        }
    }

    [Fact]
    public void TheErasBackgroundsStackScrollDownAndGoPastDestroyY()
    {
        Game.Start("click StartButton", "click CurrentButton");
        List<SpriteRenderer> first = Backgrounds();
        Assert.Equal(3, first.Count);
        Assert.All(first, background => Assert.StartsWith("now_background_", background.sprite.name));
        AssertStackedEdgeToEdge(first);
        float bottom = first[0].transform.position.y;

        Game.Run("wait 5.5");
        List<SpriteRenderer> later = Backgrounds();
        Assert.Equal(4, later.Count);
        // first[0] still refers to the original bottom sprite, so this follows one object: 11
        // units in 5.5 s is a scroll of 2 units per second.
        Assert.Equal(bottom - 11f, first[0].transform.position.y, 0.1f);
        AssertStackedEdgeToEdge(later);

        Game.Run("wait 5");
        // Unity's overloaded == reports a destroyed object as null, so this checks that the bottom
        // background was removed.
        Assert.True(first[0] == null);
        AssertStackedEdgeToEdge(Backgrounds());

        // One spawns per background's height scrolled, so the stack keeps its size.
        Game.Run("wait 40");
        Assert.InRange(Backgrounds().Count, 3, 5);
    }

    [Fact]
    public void TheCameraZoomsWithinItsSizesAndComesBackAfterAShake()
    {
        Game.Start("click StartButton", "click CurrentButton");
        Camera camera = Camera.main;
        Vector3 place = camera.transform.position;
        var sizes = new List<float>();
        var places = new List<Vector3>();
        for (int i = 0; i < 80; i++)
        {
            Game.Run("wait 0.1");
            sizes.Add(camera.orthographicSize);
            places.Add(camera.transform.position);
        }

        Assert.All(sizes, size => Assert.InRange(size, 4.5f, 5.5f));
        Assert.Contains(sizes, size => size != 5f);
        // FindIndex returns -1 if the camera never moved, so the range check below requires a
        // shake within the 8 seconds sampled (80 waits of 0.1 s).
        int shaken = places.FindIndex(at => !at.Equals(place));
        Assert.InRange(shaken, 0, 79);
        // Only samples from the shake onward are searched, so the camera must return exactly to
        // its starting position afterwards.
        Assert.Contains(place, places.Skip(shaken));
    }
}
