/*
 * Destroys itself once timer, which accumulates elapsed seconds, reaches 3. When its trigger
 * touches an object tagged destroyable, it destroys both that object and itself.
 */
using UnityEngine;

public class WordBulletBehaviour : MonoBehaviour
{
    public float timer;

    // Update is called once per frame
    void Update()
    {
        timer += Time.deltaTime;
        if(timer>= 3)
        {
            Destroy(gameObject);
        }
    }

    private void OnTriggerEnter2D(Collider2D collider)
    {
        if(collider.gameObject.tag == "destroyable")
        {
            Destroy(collider.gameObject);
            Destroy(gameObject);
        }
    }
}
