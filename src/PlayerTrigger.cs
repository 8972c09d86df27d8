/*
 * Fires onPlayerEnter when a collider tagged Player enters this 2D trigger; other colliders are
 * ignored.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class PlayerTrigger : MonoBehaviour
{
    public UnityEvent onPlayerEnter;

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            onPlayerEnter?.Invoke();
        }
    }
}
