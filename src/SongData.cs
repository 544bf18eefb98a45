/*
 * Serializable song data: a name plus rows, each holding a correct word, wrong words and a lane
 * number.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class SongRow
{
    public string correctWord;
    public string[] wrongWords;
    public int correctLane;
}

[Serializable]
public class SongData
{
    public string songName;
    public List<SongRow> rows;

    public SongData()
    {
        rows = new List<SongRow>();
    }
}
