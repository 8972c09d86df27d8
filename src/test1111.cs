/*
 * Writes 111 to the console whenever any collider enters this object's 2D trigger.
 */
using UnityEngine;

public class test1111 : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D collision)
    {
        Debug.Log(111);
    }
}
