/*
 * Jitters this object's local position with decaying random offsets on request, and, when a Camera
 * is attached, keeps easing its orthographic size toward random targets. Start records the rest
 * position that each shake returns to, so a shake requested before Start runs moves around the
 * zero vector. ShakeSuccess and ShakeError share the isShaking flag, so a request made during an
 * active shake is dropped, not queued. The zoom loop runs alongside shakes and stops only once the
 * cached camera is null.
 */
using System;
using System.Collections;
using UnityEngine;

public class CameraShake : MonoBehaviour
{
    [SerializeField] private float successShakeDuration = 0.2f;
    [SerializeField] private float successShakeIntensity = 0.1f;
    [SerializeField] private float errorShakeDuration = 0.3f;
    [SerializeField] private float errorShakeIntensity = 0.15f;
    [Header("Random Zoom")]
    [SerializeField] private float minOrthographicSize = 4.5f;
    [SerializeField] private float maxOrthographicSize = 5.5f;
    [SerializeField] private float minZoomInterval = 2f;
    [SerializeField] private float maxZoomInterval = 4f;
    [SerializeField] private float zoomDuration = 1.2f;

    private Vector3 originalPosition;
    private bool isShaking = false;
    private Camera cachedCamera;

    private void Start()
    {
        originalPosition = transform.localPosition;
        cachedCamera = GetComponent<Camera>();
        if (cachedCamera != null)
        {
            // If the user didn't set orthographic limits, derive defaults from the current size.
            if (minOrthographicSize <= 0f && maxOrthographicSize <= 0f)
            {
                // Both limits at zero or below: a current size of 5 gives a range of 4.5 to 5.5.
                float current = cachedCamera.orthographicSize;
                minOrthographicSize = current * 0.9f;
                maxOrthographicSize = current * 1.1f;
            }
            else if (maxOrthographicSize < minOrthographicSize)
            {
                // Swapped so Random.Range receives the lower bound first.
                float tmp = minOrthographicSize;
                minOrthographicSize = maxOrthographicSize;
                maxOrthographicSize = tmp;
            }

            StartCoroutine(RandomZoomCoroutine());
        }
    }

    public void ShakeSuccess()
    {
        if (!isShaking)
        {
            StartCoroutine(ShakeCoroutine(successShakeDuration, successShakeIntensity));
        }
    }

    public void ShakeError()
    {
        if (!isShaking)
        {
            StartCoroutine(ShakeCoroutine(errorShakeDuration, errorShakeIntensity));
        }
    }

    private IEnumerator ShakeCoroutine(float duration, float intensity)
    {
        isShaking = true;
        float elapsed = 0f;
        
        Vector3 previousShake = Vector3.zero;
        Vector3 targetShake = Vector3.zero;
        float shakeChangeTimer = 0f;
        float shakeChangeInterval = 0.05f; // Change shake target every 50ms for more dynamic movement

        while (elapsed < duration)
        {
            // Progress runs from 0 to 1, so intensity fades linearly: with intensity 0.1, halfway
            // through gives 0.05.
            float progress = elapsed / duration;
            
            // Decay intensity over time for smooth ending
            float currentIntensity = intensity * (1f - progress);
            
            // Update shake target periodically rather than every frame
            if (shakeChangeTimer >= shakeChangeInterval)
            {
                // The old target becomes the new start point, so the offset continues from where
                // it was instead of jumping; the first target is only picked once the timer
                // reaches the interval.
                previousShake = targetShake;
                targetShake = new Vector3(
                    UnityEngine.Random.Range(-1f, 1f) * currentIntensity, 
                    UnityEngine.Random.Range(-1f, 1f) * currentIntensity, 
                    0f
                );
                shakeChangeTimer = 0f;
            }
            
            // Smooth interpolation between shake positions
            Vector3 interpolatedShake = Vector3.Lerp(previousShake, targetShake, shakeChangeTimer / shakeChangeInterval);
            
            transform.localPosition = originalPosition + interpolatedShake;
            
            shakeChangeTimer += Time.deltaTime;
            elapsed += Time.deltaTime;
            yield return null;
        }

        // Smooth return to original position
        Vector3 returnStart = transform.localPosition - originalPosition;
        // Whatever offset remains when time runs out is eased back to zero over 0.1 s.
        float returnDuration = 0.1f;
        float returnElapsed = 0f;
        
        while (returnElapsed < returnDuration)
        {
            float progress = returnElapsed / returnDuration;
            transform.localPosition = originalPosition + Vector3.Lerp(returnStart, Vector3.zero, progress);
            returnElapsed += Time.deltaTime;
            yield return null;
        }
        
        // The last eased step stops short of progress 1, so the exact rest position is set here
        // before a new shake is accepted.
        transform.localPosition = originalPosition;
        isShaking = false;
    }

    private IEnumerator RandomZoomCoroutine()
    {
        while (true)
        {
            // Each cycle waits a random 2 to 4 seconds with the defaults before starting the next
            // zoom.
            float wait = UnityEngine.Random.Range(minZoomInterval, maxZoomInterval);
            yield return new WaitForSeconds(wait);

            if (cachedCamera == null)
                yield break;

            float startSize = cachedCamera.orthographicSize;
            float targetSize = UnityEngine.Random.Range(minOrthographicSize, maxOrthographicSize);

            float elapsed = 0f;
            while (elapsed < zoomDuration)
            {
                float t = elapsed / zoomDuration;
                cachedCamera.orthographicSize = Mathf.Lerp(startSize, targetSize, t);
                elapsed += Time.deltaTime;
                yield return null;
            }

            // The last step stops short of t = 1, so the size is snapped to the exact target.
            cachedCamera.orthographicSize = targetSize;
        }
    }
}
