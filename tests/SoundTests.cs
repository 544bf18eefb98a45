/*
 * Checks sound behaviour through the log lines the game prints. It covers the settings sliders
 * first, then the timing of sounds after an era is chosen.
 */
using Xunit;

public class SoundTests
{
    [Fact]
    public void EachSliderSetsItsOwnVolumeInDecibels()
    {
        string printed = Game.Start("click SettingsButton",
            "slide SFXSlider 0.5", "slide VocalsSlider 0.25", "slide AudioSlider 0.1", "slide MasterSlider 1");

        // Slider values are converted as 20·log10 of the value: 0.5 gives -6.02, 0.25 gives
        // -12.04, 0.1 gives -20.00 and 1 gives 0.00 dB.
        Assert.Contains("[Mixer] Mixer: SFXVolume = -6.02 dB", printed);
        Assert.Contains("[Mixer] Mixer: VocalsVolume = -12.04 dB", printed);
        Assert.Contains("[Mixer] Mixer: AudioVolume = -20.00 dB", printed);
        Assert.Contains("[Mixer] Mixer: MasterVolume = 0.00 dB", printed);
    }

    [Fact]
    public void EngineAtOnceDrivingAfterASecondThenTheEraTracks()
    {
        string printed = Game.Start("click StartButton", "click PastButton");
        Assert.Contains("[Sound] play engine_startup on SFX", printed);

        // The waits bracket each start: the driving loop begins between 0.9 and 1.1 s, and the era
        // tracks begin between 1.9 and 2.1 s.
        Assert.DoesNotContain("driving_loop", Game.Run("wait 0.9"));
        Assert.Contains("[Sound] play driving_loop on SFX (volume 1.00, pitch 1.00, looping)", Game.Run("wait 0.2"));

        Assert.DoesNotContain("september", Game.Run("wait 0.8"));
        printed = Game.Run("wait 0.2");
        Assert.Contains("[Sound] play september_instrumental on Audio (volume 0.50, pitch 1.00, looping)", printed);
        Assert.Contains("[Sound] play september_lyrics on Vocals (volume 1.00, pitch 1.00, looping)", printed);

        printed = Game.Run("press Escape", "click StartButton", "click CurrentButton", "wait 2.1");
        Assert.Contains("[Sound] play california_girls_instrumental on Audio", printed);
        // After restarting with the current era, only the instrumental plays and no line mentions
        // the Vocals group.
        Assert.DoesNotContain("on Vocals", printed);
    }
}
