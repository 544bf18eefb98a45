/*
 * Builds the lyric rows for a word-choice lane game: GetSongData picks one of three song builders
 * by Theme, and each builder turns its lyric array into a fresh SongData. Every non-blank lyric
 * entry becomes one SongRow, in array order, holding the correct word, a random lane from 0 to 2
 * and two distinct decoys drawn from the shared wrongWordsPool. No state is kept between calls:
 * each call builds a new SongData with a newly drawn lane and decoys for every row.
 */
using UnityEngine;

public static class SongDataManager
{
    /// <summary>
    /// Maps each known Theme to one song; every call rebuilds the data, so lanes and decoys differ
    /// between calls.
    /// </summary>
    public static SongData GetSongData(Theme theme)
    {
        switch (theme)
        {
            case Theme.Old:
                return GetSeptemberData();
            case Theme.Now:
                return GetCaliforniaGirlsData();
            case Theme.Future:
                return GetAviciiData();
            // Any Theme value without its own case falls back to the same song as Theme.Old, so
            // the method never returns null for an unexpected value.
            default:
                return GetSeptemberData();
        }
    }

    /// <summary>
    /// Builds the Theme.Old song; its row loop has the same shape as the other two builders, so a
    /// rule changed here must be changed in all three.
    /// </summary>
    private static SongData GetSeptemberData()
    {
        SongData data = new SongData();
        data.songName = "September";
        // Each entry is one row and one on-screen choice, so multi-word entries such as "of
        // September" or "Ba de ya" are shown as one unit.
        string[] lyricsBalanced =
        {
            "Do","you","remember","21st","night","of September",
            "Love","was","changing","the","minds",
            "Pretenders","while","chasing","the","clouds","away",
            "Our","hearts","were","ringing",
            "In","the","key","that","our","souls","were","singing",
            "As","we","danced","in","the","night",
            "Remember","how","the","stars","stole","the","night","away",
            "Ba de ya","say","that","you","remember",
            "Ba de ya","dancing","in","September",
            "Ba de ya","never","was","a","cloudy","day",
            "My","thoughts","are","with","you",
            "Holding","hands","with","your","heart","to","see","you",
            "Only","blue","talk","and","love",
            "Remember","how","we","knew","love","was","here","to","stay",
            "Now","December","found","the","love we","shared","in","September",
            "Only","blue","talk","and","love",
            "Remember","through","love","we","share","today",
            "say","do","you","remember",
            "Ba de ya","dancing","in","September",
            "Ba de ya","never","was","a","cloudy","day",
            "Ba de ya","say","do you","remember",
            "Ba de ya","dancing","in September",
            "Ba de ya","golden","dreams","were","shiny","days"
        };

        // Fully qualified because UnityEngine also has a Random type; this is the System one,
        // whose Next(min, max) excludes max.
        System.Random rng = new System.Random();

        foreach (string word in lyricsBalanced)
        {
            // Only entries that are null, empty or all whitespace are dropped; an entry with text
            // plus spaces is kept unchanged.
            if (string.IsNullOrWhiteSpace(word)) continue;

            SongRow row = new SongRow();
            row.correctWord = word;
            // Next(0,3) yields 0, 1 or 2, so correctLane always names one of three lanes.
            row.correctLane = rng.Next(0,3);

            // 2 unika fel ord per rad
            row.wrongWords = new string[2];
            int i = 0;
            // Rejection sampling: it draws until two acceptable words are found. It ends only
            // because the pool holds far more than two distinct words that differ from any one
            // lyric.
            while (i < 2)
            {
                string wrongWord = wrongWordsPool[rng.Next(wrongWordsPool.Length)];
                // Rejects a draw equal to the correct word or to a decoy already picked; the
                // unfilled slot is null and never matches, since the pool has no nulls. The match
                // is case-sensitive, so "Love" does not exclude "love". Example for "love": draw
                // "love" is rejected, "beat" fills slot 0, a second "beat" is rejected, "sun"
                // fills slot 1.
                if (wrongWord != word && !System.Array.Exists(row.wrongWords, w => w == wrongWord))
                {
                    row.wrongWords[i] = wrongWord;
                    i++;
                }
            }

            // Rows are appended in lyric order, so the row index follows the song's word order.
            data.rows.Add(row);
        }

        return data;
    }

    /// <summary>
    /// Same row-building steps as the Theme.Old builder, applied to the Theme.Now lyrics.
    /// </summary>
    private static SongData GetCaliforniaGirlsData()
    {
        SongData data = new SongData();
        data.songName = "California Girls";
        
string[] lyricsBalanced =
        {
            "I","know a","place",
            "Where","the","grass is","rea","lly","greener",
            "Warm","wet","and","wild",
            "There","must","be","some","thin","in","the","water",
            "Si","ppin","gin and","juice",
            "Layin","underneath","the","palm","trees",
            "Dun Dun","The boys","break their necks",
            "Tryin to","creep","a little","sneak","peek",
            "Duh dah","You","could","travel","the world",
            "But","nothin","comes","close","to the","golden","coast",
            "Once you","party","with","us","You'll","be","fallin","in","love Oh oh-oh-oh-oh-oh-oh","California","girls we're","unforgettable",
            "Daisy","Dukes","bikinis","on","top",
            "Sun-kissed","skin","so hot","we'll melt","your","popsicle","Oh oh-oh-oh-oh-oh-oh","California girls","we're","undeniable",
            "Fine","fresh","fierce","we","got","it","one","lock","West","Coast","represent","now","put","your hands up","Oh","oh-oh-oh-oh-oh-oh",

            // Sex on the beach
            "Sex","on","the","beach","We","don't mind","sand","in","our","stile","ttos",
            "We","freak","in","my","Jeep","Snoop","Dog","gy","Dogg on the","stereo","oh-oh",

            // Del av chorus
            "You","could","travel","the","wo","ooorrld",
            "But","nothin","comes","close","to","the","golden","coast",
            "Once you","party","with","us","You'll be","fallin","in","love","Oh oh-oh-oh-oh-oh-oh",
            "California","girls","we're","unforgettable",
            "Daisy","Dukes","bikinis","on","top",
            "Sun-kissed","skin","so","hot","we'll melt","your","popsicle","Oh-oh-oh-oh-oh-oh",
            "California","girls","we're","undeniable",
            "Fine","fresh","fierce","we","got","it","one","lock","West","Coast","represent","now","put","your","hands","up","Oh-oh-oh-oh-oh-oh"
        };

        // A new generator per build, so this song's lanes and decoys are drawn independently of
        // the other builders.
        System.Random rng = new System.Random();

        foreach (string word in lyricsBalanced)
        {
            if (string.IsNullOrWhiteSpace(word)) continue;

            SongRow row = new SongRow();
            row.correctWord = word;
            row.correctLane = rng.Next(0,3);

            // 2 unique wrong words
            row.wrongWords = new string[2];
            int i = 0;
            while(i < 2)
            {
                string wrongWord = wrongWordsPool[rng.Next(wrongWordsPool.Length)];
                if(wrongWord != word && !System.Array.Exists(row.wrongWords,w=>w==wrongWord))
                {
                    row.wrongWords[i] = wrongWord;
                    i++;
                }
            }

            data.rows.Add(row);
        }

        return data;
    }
    /// <summary>
    /// Builds the Theme.Future song with the same per-row steps as the other two builders.
    /// </summary>
    private static SongData GetAviciiData()
    {
        SongData data = new SongData();
        data.songName = "Waiting for Love";

        string[] lyricsBalanced =
        {
            // Verse 1
            "we","are","one","of","a","kind","ireplasable","how","did ","I","get","so","blind","and","so","sinacle","if","thers","love","in","this","life","we`re","unstoppable",
            "no","we","can`t","be","defited",

            // Verse 2 (days of the week)
            "Monday left","me","broken",
            "Thuesday","I","was","through","with","hoping",
            "Wednesday","my","emty","arm","were","open",
            "Thursday","waiting","for","love","waiting","for","love",
            "thank","the stars","it`s Friday",
            "I`m","burning","like","a","fire","gone","wild",
            "on","Saturday","guess","I","won`t","be","coming","to","church",
            "on","Sunday","I`ll","be","waiting","for","love",
            "waiting","for","love","to","come","around"
        };

        System.Random rng = new System.Random();

        foreach (string word in lyricsBalanced)
        {
            if (string.IsNullOrWhiteSpace(word)) continue;

            SongRow row = new SongRow();
            row.correctWord = word;
            row.correctLane = rng.Next(0, 3);

            // 2 unique wrong words
            row.wrongWords = new string[2];
            int i = 0;
            while (i < 2)
            {
                string wrongWord = wrongWordsPool[rng.Next(wrongWordsPool.Length)];
                if (wrongWord != word && !System.Array.Exists(row.wrongWords, w => w == wrongWord))
                {
                    row.wrongWords[i] = wrongWord;
                    i++;
                }
            }

            data.rows.Add(row);
        }

        return data;
    }

    /// <summary>
    /// Shared decoy source for all three songs. As a static field it is set during type
    /// initialization, before any builder runs, even though it is declared below them. Repeated
    /// entries such as "watch", "hope" and "desire" only raise their odds of being drawn; the
    /// duplicate check still keeps a row's two decoys distinct.
    /// </summary>
    private static string[] wrongWordsPool = new string[]
    {
        "dance","music","song","beat","rhythm","melody","tune","sound","voice","sing",
        "love","heart","soul","feeling","emotion","passion","desire","dream","hope","joy",
        "night","day","time","moment","hour","minute","second","clock","watch",
        "sun","moon","star","sky","cloud","rain","wind","storm","light","dark","bright",
        "walk","run","jump","fly","swim","climb","fall","rise","move","go",
        "see","look","watch","view","gaze","stare","glance","peek","observe","notice",
        "think","know","feel","believe","trust","hope","wish","want","need","desire",
        "say","tell","speak","talk","whisper","shout","yell","call","ask","answer"
    };
}
