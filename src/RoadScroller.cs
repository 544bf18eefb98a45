using UnityEngine;

public class RoadScroller : MonoBehaviour
{
    [SerializeField]
    float scrollSpeed = 5f;
    [SerializeField]
    float resetPosition = -10f;
    [SerializeField]
    float startPosition = 10f;
    
    // Update is called once per frame
    void Update()
    {
        transform.position += Vector3.back * scrollSpeed * Time.deltaTime;

        if (transform.position.z <= resetPosition)
        {
            transform.position = new Vector3(transform.position.x, transform.position.y, startPosition);
        }
    }

    // Public method to set scroll speed
    public void SetScrollSpeed(float speed)
    {
        scrollSpeed = speed;
    }

    // Get current scroll speed
    public float GetScrollSpeed()
    {
        return scrollSpeed;
    }
}
