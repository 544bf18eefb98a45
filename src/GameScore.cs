/*
 * Keeps an integer score and shows it as "Score: N" in a TextMeshPro label, replaying a short
 * animation on each change. AddPoint and ResetScore change the count and call UpdateScoreDisplay,
 * which passes the text to AnimateScoreText. That method sets the label, finds where the digits
 * begin and starts a coroutine. Every frame, the coroutine rebuilds the mesh from a snapshot and
 * moves, scales and fades only the digits. Any running animation is stopped first through the
 * shared coroutine handle.
 */
using System.Collections;
using DG.Tweening;
using TMPro;
using UnityEngine;

public class GameScore : MonoBehaviour
{
    [SerializeField]
    TextMeshProUGUI scoreText;

    int score = 0;
    Sequence scoreSequence;
    /// <summary>
    /// Handle of the running digit animation, or null when none runs; AnimateScoreText stops it
    /// before starting another, so two coroutines never write the same mesh arrays.
    /// </summary>
    Coroutine scoreCoroutine;

    // Start is called once before the first execution of Update after the MonoBehaviour is created
    void Start()
    {
        UpdateScoreDisplay();
    }

    // Public method to add points when collecting words
    public void AddPoint()
    {
        score++;
        UpdateScoreDisplay();
    }

    // Update the UI display of the score
    void UpdateScoreDisplay()
    {
        if (scoreText != null)
        {
            string newText = "Score: " + score.ToString();
            AnimateScoreText(newText);
        }
    }

    // Get current score
    public int GetScore()
    {
        return score;
    }

    // Reset score (useful for new songs or levels)
    public void ResetScore()
    {
        score = 0;
        UpdateScoreDisplay();
    }

    void AnimateScoreText(string newText)
    {
        if (scoreText == null)
        {
            return;
        }

        if (scoreSequence != null)
        {
            scoreSequence.Kill();
            scoreSequence = null;
        }

        if (scoreCoroutine != null)
        {
            StopCoroutine(scoreCoroutine);
            scoreCoroutine = null;
        }

        scoreText.text = newText;
        int newLength = newText.Length;
        // Index of the first digit in the string; for "Score: 12" the loop stops at i = 7.
        int digitStart = 0;
        for (int i = 0; i < newLength; i++)
        {
            if (char.IsDigit(newText[i]))
            {
                digitStart = i;
                break;
            }
        }

        // Rebuilds the text geometry now so the mesh matches the new string before the coroutine
        // reads its vertices.
        scoreText.ForceMeshUpdate();
        scoreText.maxVisibleCharacters = newLength;
        scoreCoroutine = StartCoroutine(AnimateScoreDigitsCoroutine(digitStart, newLength));
    }

    IEnumerator AnimateScoreDigitsCoroutine(int digitStart, int newLength)
    {
        if (scoreText == null)
        {
            yield break;
        }

        scoreText.ForceMeshUpdate();
        var textInfo = scoreText.textInfo;
        int characterCount = textInfo.characterCount;
        if (characterCount == 0)
        {
            yield break;
        }

        // Copies of the unanimated vertices and colours, one array per material mesh; every frame
        // restarts from these, so scaling and offsets never build up.
        Vector3[][] baseVertices = new Vector3[textInfo.meshInfo.Length][];
        Color32[][] baseColors = new Color32[textInfo.meshInfo.Length][];

        for (int i = 0; i < textInfo.meshInfo.Length; i++)
        {
            baseVertices[i] = textInfo.meshInfo[i].vertices.Clone() as Vector3[];
            baseColors[i] = textInfo.meshInfo[i].colors32.Clone() as Color32[];
        }

        float duration = 0.25f;
        float elapsed = 0f;

        // Runs for 0.25 seconds of frame time; on the last pass t is clamped to 1, leaving digits
        // at full size, in place and opaque.
        while (elapsed < duration)
        {
            elapsed += Time.deltaTime;
            float t = Mathf.Clamp01(elapsed / duration);
            // Smoothstep easing: t = 0.5 gives 0.5, and t = 0.25 gives 0.15625, so motion starts
            // and ends slowly.
            float smooth = t * t * (3f - (2f * t));

            for (int meshIndex = 0; meshIndex < textInfo.meshInfo.Length; meshIndex++)
            {
                Vector3[] vertices = textInfo.meshInfo[meshIndex].vertices;
                Color32[] colors = textInfo.meshInfo[meshIndex].colors32;
                Vector3[] baseV = baseVertices[meshIndex];
                Color32[] baseC = baseColors[meshIndex];

                for (int i = 0; i < vertices.Length; i++)
                {
                    vertices[i] = baseV[i];
                    colors[i] = baseC[i];
                }
            }

            // Only characters from digitStart onward animate; the "Score: " prefix keeps its
            // restored geometry.
            for (int i = digitStart; i < characterCount; i++)
            {
                var charInfo = textInfo.characterInfo[i];
                if (!charInfo.isVisible)
                {
                    continue;
                }

                int matIndex = charInfo.materialReferenceIndex;
                int vIndex = charInfo.vertexIndex;
                Vector3[] vertices = textInfo.meshInfo[matIndex].vertices;
                Color32[] colors = textInfo.meshInfo[matIndex].colors32;

                var v0 = vertices[vIndex];
                var v1 = vertices[vIndex + 1];
                var v2 = vertices[vIndex + 2];
                var v3 = vertices[vIndex + 3];

                // Centre of the glyph's four corner vertices, used as the pivot for scaling.
                Vector3 center = (v0 + v1 + v2 + v3) / 4f;
                float startOffsetY = -10f;
                // Digits shrink from 1.2 to 1, rise from 10 units below and fade in; at smooth =
                // 0.5, scale is 1.1, offsetY is -5 and alpha becomes 127 after truncation.
                float scale = Mathf.Lerp(1.2f, 1f, smooth);
                float offsetY = Mathf.Lerp(startOffsetY, 0f, smooth);
                float alpha = smooth;

                vertices[vIndex] = Transform(v0, center, scale, offsetY);
                vertices[vIndex + 1] = Transform(v1, center, scale, offsetY);
                vertices[vIndex + 2] = Transform(v2, center, scale, offsetY);
                vertices[vIndex + 3] = Transform(v3, center, scale, offsetY);

                byte alpha32 = (byte)(255f * alpha);
                colors[vIndex].a = alpha32;
                colors[vIndex + 1].a = alpha32;
                colors[vIndex + 2].a = alpha32;
                colors[vIndex + 3].a = alpha32;
            }

            // Writes the edited arrays back into each mesh and pushes it to the renderer; without
            // this the changes never reach the screen.
            for (int meshIndex = 0; meshIndex < textInfo.meshInfo.Length; meshIndex++)
            {
                var meshInfo = textInfo.meshInfo[meshIndex];
                meshInfo.mesh.vertices = meshInfo.vertices;
                meshInfo.mesh.colors32 = meshInfo.colors32;
                scoreText.UpdateGeometry(meshInfo.mesh, meshIndex);
            }

            yield return null;
        }

        // Clears the handle after a full run, so a later change does not stop a finished
        // coroutine.
        scoreCoroutine = null;
    }

    /// <summary>
    /// Scales a vertex about center, then shifts it vertically; v = (2,3,0), center = (1,1,0),
    /// scale 1.2 and offsetY -10 give (2.2,-6.6,0).
    /// </summary>
    static Vector3 Transform(Vector3 v, Vector3 center, float scale, float offsetY)
    {
        Vector3 p = v - center;
        p *= scale;
        p.y += offsetY;
        return center + p;
    }
}
