/*
 * When a layer-6 object enters this trigger, sets colorChangable on its CharacterController2D and
 * removes this pickup.
 */
using UnityEngine;

public class ColorChange : MonoBehaviour
{
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.layer == 6)
        {
            other.GetComponent<CharacterController2D>().colorChangable = true;
            Destroy(gameObject);
        }
    }
}
