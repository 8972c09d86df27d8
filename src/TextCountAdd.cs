/*
 * Text pickup: Start shows its count on the label, and when an object on layer 6 enters the
 * trigger, the count is added to that object's CharacterController2D and the pickup destroys
 * itself.
 */
using UnityEngine;
using TMPro;

public class TextCountAdd : MonoBehaviour
{

    public TextMeshPro textMeshPro;
    public int count;
    // Start is called before the first frame update
    void Start()
    {
        textMeshPro.text = count.ToString();


    }

    private void OnTriggerEnter2D(Collider2D other) {

        if (other.gameObject.layer == 6){
        other.GetComponent<CharacterController2D>().AddTextCount(count);
            Destroy(this.gameObject);
        }

    }
}
