using UnityEngine;
using UnityEngine.SceneManagement;
public class PlayerTriggerEvent : MonoBehaviour
{
    public void CameraFolllow()
    {
        // Needs an object tagged Player in the scene, or this throws.
        CameraCtrl.instance.target = GameObject.FindGameObjectWithTag("Player").transform;
    }

    public void Win(){
        // Counts the level as done before going back to the menu.
        LevelChecker.finish_level++;
        SceneManager.LoadScene((int)SceneIndex.Menu);
    }
}
