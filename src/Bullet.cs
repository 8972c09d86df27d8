/*
 * Projectile that, while count is at least one, removes a layer-9 object's Character on touch and
 * then destroys itself.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{
    public Rigidbody2D rb;
    public int count = 1;
    void Awake()
    {
        gameObject.layer = 7;
        rb = GetComponent<Rigidbody2D>();
    }
    private void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        // Decrementing count before Destroy keeps a second trigger in the same frame from scoring
        // again.
        if (count >= 1)
        {
            if (other.gameObject.layer == 9)
            {
                count--;
                other.GetComponent<Character>().Destroy();
                Destroy(gameObject);
            }
        }
    }
}
