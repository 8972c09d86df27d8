using UnityEngine;
using TMPro;

public class Test : MonoBehaviour
{
    TextMeshPro textMesh { get { return GetComponent<TextMeshPro>(); } }

    // Update is called once per frame
    void Update()
    {
        // Logs every frame the text's flexible layout sizes.
        Debug.Log(textMesh.flexibleHeight.ToString() + " " + textMesh.flexibleWidth.ToString());
    }
}
