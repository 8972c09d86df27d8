/*
 * Raises a chat bubble at ascendingSpeed per second. At world y 8 it destroys itself and sets
 * ChatBubbleManager.addCount to request the next bubble.
 */
using UnityEngine;

public class ChatBubbleBehaviour : MonoBehaviour
{
    public float ascendingSpeed;
    void Update()
    {
        transform.position = new Vector3(transform.position.x, transform.position.y + ascendingSpeed * Time.deltaTime, 0);

        if (transform.position.y >= 8)
        {
            Destroy(gameObject);
            ChatBubbleManager.addCount = 1;
        }
    }
}
