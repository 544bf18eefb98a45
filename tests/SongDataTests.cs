/*
 * Checks that each of the three themes loads its named song and that every lyric row is well
 * formed.
 */
using Xunit;

// The stand-in's engine state is shared, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class SongDataTests
{
    [Theory]
    [InlineData(Theme.Old, "September")]
    [InlineData(Theme.Now, "California Girls")]
    [InlineData(Theme.Future, "Waiting for Love")]
    public void EachRowHasItsLyricTwoOtherWrongWordsAndALane(Theme theme, string song)
    {
        SongData data = SongDataManager.GetSongData(theme);

        Assert.Equal(song, data.songName);
        Assert.NotEmpty(data.rows);
        foreach (SongRow row in data.rows)
        {
            Assert.False(string.IsNullOrWhiteSpace(row.correctWord));
            // Two distinct wrong words that both differ from the lyric give three different words
            // per row, and the lane index must be one of three.
            Assert.Equal(2, row.wrongWords.Length);
            Assert.NotEqual(row.wrongWords[0], row.wrongWords[1]);
            Assert.DoesNotContain(row.correctWord, row.wrongWords);
            Assert.InRange(row.correctLane, 0, 2);
        }
    }
}
