/*
 * When a layer-6 object enters this trigger, raises its CharacterController2D maxJumps by one,
 * refills its current jumps and destroys this pickup.
 */
using UnityEngine;

public class JumpCountAdd : MonoBehaviour
{
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.layer == 6)
        {
            var controller = other.GetComponent<CharacterController2D>();
            controller.maxJumps++;
            controller.currentJumps = controller.maxJumps;
            Destroy(gameObject);
        }
    }
}
