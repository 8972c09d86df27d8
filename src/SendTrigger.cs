/*
 * While the Player-tagged collider stays inside this trigger, ChatBubbleManager.onExit is true,
 * and leaving sets it false. The exitHint object is shown when any collider enters and hidden when
 * any collider leaves, whatever its tag.
 */
using UnityEngine;
using DG.Tweening;
using TMPro;

public class SendTrigger : MonoBehaviour
{
    public GameObject exitHint;

    private void OnTriggerEnter2D(Collider2D collider) {
        if (collider.tag == "Player")
        {
            ChatBubbleManager.onExit = true;
        }

        exitHint.SetActive(true);
    }

    private void OnTriggerExit2D(Collider2D collider)
    {
        if (collider.tag == "Player")
        {
            ChatBubbleManager.onExit = false;
        }

        exitHint.SetActive(false);
    }
}
