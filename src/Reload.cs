/*
 * Creates one persistent Reload object when the game starts, through
 * RuntimeInitializeOnLoadMethod, and reloads the active scene by name whenever R is pressed, in
 * any scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Reload : MonoBehaviour
{

    [RuntimeInitializeOnLoadMethod]
    public static void Init() 
    {
        GameObject myObject = new GameObject("Reload");
        myObject.AddComponent<Reload>();
        DontDestroyOnLoad(myObject.gameObject);
    }
    
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.R))
        {
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        }
    }
}
