/*
 * Refills the parent CharacterController2D's jumps to maxJumps whenever any collider enters this
 * trigger, whatever its layer.
 */
using UnityEngine;

public class GroundCheck : MonoBehaviour
{
    void OnTriggerEnter2D(Collider2D other)
    {
        CharacterController2D controller = transform.parent.GetComponent<CharacterController2D>();
        controller.currentJumps = controller.maxJumps;
    }
}
