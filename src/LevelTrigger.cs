/*
 * Fires the inspector-assigned UnityEvent when a collider tagged Player enters this 2D trigger;
 * other colliders are ignored.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;


public class LevelTrigger : MonoBehaviour
{
    public UnityEvent action;

    private void OnTriggerEnter2D(Collider2D other)
    {
        if(other.gameObject.CompareTag("Player"))
        {
            action?.Invoke();
        }
    }
}
