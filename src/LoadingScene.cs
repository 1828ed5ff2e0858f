/*
 * On Start, loads the scene named in s_sceneToLoad, which must be set before this runs.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadingScene : MonoBehaviour
{
    public static string s_sceneToLoad;

    void Start()
    {
        SceneManager.LoadScene(s_sceneToLoad);
    }
}
