using UnityEngine;
using TMPro;
using DG.Tweening;

public class WordDisplay : MonoBehaviour
{
    [SerializeField] private TextMeshPro textMesh;
    [SerializeField] private bool isCorrect = false;

    [Header("Appearance (slide + fade)")]
    [SerializeField] private float slideDistance = 1f;       // hur mycket de ska komma uppifrån
    [SerializeField] private float appearDuration = 0.35f;   // total tid för appear
    [SerializeField] private float maxRandomDelay = 0.15f;   // varje ord väntar upp till 0.15s
    [SerializeField] private AnimationCurve appearCurve;     // optional, kan lämnas tom

    // Pulse
    [SerializeField] private float pulseScale = 1.05f;       // hur mycket orden växer
    [SerializeField] private float pulseDuration = 0.9f;     // hur snabbt orden pulserar

    private Vector3 baseLocalPosition;

    // Tweens
    private Tween appearTween;
    private Tween pulseTween;

    private void Awake()
    {
        if (textMesh == null)
        {
            textMesh = GetComponent<TextMeshPro>();
            if (textMesh == null)
                textMesh = gameObject.AddComponent<TextMeshPro>();
        }

        baseLocalPosition = transform.localPosition;

        // Default curve om ingen är satt i Inspectorn
        if (appearCurve == null || appearCurve.keys.Length == 0)
        {
            appearCurve = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);
        }
    }

    public void SetWord(string word, bool correct)
    {
        isCorrect = correct;
        if (textMesh != null)
        {
            textMesh.text = word;
            textMesh.color = correct ? Color.green : Color.red;

            // Justera fontstorlek efter ordlängd (ju längre ord, desto mindre font)
            float fontSize = 3f; // Standardstorlek för korta ord (1-3 tecken)
            if (word.Length > 3) fontSize = 2.5f;  // Längre ord (4+ tecken): mindre
            if (word.Length > 6) fontSize = 2f;    // Ännu längre (7+ tecken): ännu mindre
            if (word.Length > 10) fontSize = 1.5f; // Mycket längre (11+ tecken): ännu mindre
            if (word.Length > 15) fontSize = 1f;   // Extremt långa ord (16+ tecken): minsta
           
            textMesh.fontSize = fontSize;
            textMesh.alignment = TextAlignmentOptions.Center;
        }

        PlayAppearAndPulse();
    }

    public bool IsCorrect()
    {
        return isCorrect;
    }

    private void PlayAppearAndPulse()
    {
        // Kill gamla tweens om de finns
        appearTween?.Kill();
        pulseTween?.Kill();

        // Placera texten uppifrån och med liten scale + osynlig
        transform.localPosition = baseLocalPosition + Vector3.up * slideDistance;
        transform.localScale = Vector3.one * 0.8f;
        Color c = textMesh.color;
        c.a = 0f;
        textMesh.color = c;

        // Random delay så att orden inte kommer exakt samtidigt
        float delay = Random.Range(0f, maxRandomDelay);

        Sequence appearSeq = DOTween.Sequence();
        appearSeq.SetDelay(delay);

        appearSeq.Append(
            transform
                .DOLocalMove(baseLocalPosition, appearDuration)
                .SetEase(appearCurve)
        );
        appearSeq.Join(
            textMesh
                .DOFade(1f, appearDuration)
        );
        appearSeq.Join(
            transform
                .DOScale(1f, appearDuration)
                .SetEase(appearCurve)
        );

        appearTween = appearSeq.OnComplete(StartPulse);
    }

    private void StartPulse()
    {
        // Evig pulse: glidande, lätt, inte ryckig
        pulseTween = transform
            .DOScale(pulseScale, pulseDuration)
            .SetLoops(-1, LoopType.Yoyo)              // fram-och-tillbaka
            .SetEase(Ease.InOutSine);                 // mjuk i hastighet
    }

    private void OnDisable()
    {
        // Säkerhet så vi inte har kvar tweens som pekar på null-objekt
        appearTween?.Kill();
        pulseTween?.Kill();
    }

    private void OnDestroy()
    {
        appearTween?.Kill();
        pulseTween?.Kill();
    }

    private bool isDestroying = false;
    private Vector3[] charDirections;
    private float[] charSpeeds;

    public void PlayDestroyAnimation()
    {
        if (isDestroying) return;
        isDestroying = true;

        appearTween?.Kill();
        pulseTween?.Kill();
        StartCoroutine(DestroyCharsCoroutine());
    }

    private System.Collections.IEnumerator DestroyCharsCoroutine()
    {
        if (textMesh == null)
        {
            Destroy(gameObject);
            yield break;
        }

        textMesh.ForceMeshUpdate();
        TMP_TextInfo textInfo = textMesh.textInfo;
        int characterCount = textInfo.characterCount;
        if (characterCount == 0)
        {
            Destroy(gameObject);
            yield break;
        }

        if (charDirections == null || charDirections.Length != characterCount)
        {
            charDirections = new Vector3[characterCount];
            charSpeeds = new float[characterCount];

            for (int i = 0; i < characterCount; i++)
            {
                 float angle = Random.Range(0f, 360f) * Mathf.Deg2Rad;
                 Vector2 rnd = new Vector2(Mathf.Cos(angle), Mathf.Sin(angle));
                 charDirections[i] = new Vector3(rnd.x, rnd.y, 0f);
                 charSpeeds[i] = Random.Range(2f, 6f);
            }
        }

        float duration = 0.35f;
        float elapsed = 0f;
        
        while (elapsed < duration)
        {
            elapsed += Time.deltaTime;
            float t = elapsed / duration;

            textMesh.ForceMeshUpdate();
            textInfo = textMesh.textInfo;

            for (int i = 0; i < characterCount; i++)
            {
                if (!textInfo.characterInfo[i].isVisible) continue;

                int vertexIndex = textInfo.characterInfo[i].vertexIndex;
                int materialIndex = textInfo.characterInfo[i].materialReferenceIndex;
                Vector3[] vertices = textInfo.meshInfo[materialIndex].vertices;
                Color32[] colors32 = textInfo.meshInfo[materialIndex].colors32;

                // Apply displacement and fade manually to the vertex buffer
                // This prevents multiple instances of the same font material from interfering with each other's alpha
                Vector3 displacement = charDirections[i] * charSpeeds[i] * t;
                float fade = 1f - t;

                // Update vertices for the character quad (4 vertices)
                vertices[vertexIndex + 0] += displacement;
                vertices[vertexIndex + 1] += displacement;
                vertices[vertexIndex + 2] += displacement;
                vertices[vertexIndex + 3] += displacement;

                // Update colors for the character quad
                Color32 col0 = colors32[vertexIndex + 0];
                Color32 col1 = colors32[vertexIndex + 1];
                Color32 col2 = colors32[vertexIndex + 2];
                Color32 col3 = colors32[vertexIndex + 3];

                byte newAlpha = (byte)(255f * fade);
                col0.a = newAlpha;
                col1.a = newAlpha;
                col2.a = newAlpha;
                col3.a = newAlpha;

                colors32[vertexIndex + 0] = col0;
                colors32[vertexIndex + 1] = col1;
                colors32[vertexIndex + 2] = col2;
                colors32[vertexIndex + 3] = col3;
            }

            // Update the mesh with new data using the method recommended by TMP
            for (int i = 0; i < textInfo.meshInfo.Length; i++)
            {
                var meshInfo = textInfo.meshInfo[i];
                meshInfo.mesh.vertices = meshInfo.vertices;
                meshInfo.mesh.colors32 = meshInfo.colors32;
                textMesh.UpdateGeometry(meshInfo.mesh, i);
            }

            yield return null;
        }

        Destroy(gameObject);
    }
}
