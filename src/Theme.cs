/// <summary>
/// Names the three eras; Scenes passes each to SongDataManager.GetSongData to build that era's word
/// clips.
/// </summary>
public enum Theme
{
    Old,
    Now,
    Future
}
