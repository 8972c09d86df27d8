/*
 * Loads the scene whose build index equals the chosen SceneIndex value; public so a UnityEvent can
 * call it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneLoader : MonoBehaviour
{
    public SceneIndex scene;

    public void LoadScene(){
        SceneManager.LoadScene((int)scene);
    }
}
