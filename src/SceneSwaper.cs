/*
 * Loads the next scene in build order, wrapping to index 0 after the last one.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneSwaper : MonoBehaviour
{
    private int curScene;

    private void Awake()
    {
        this.curScene = SceneManager.GetActiveScene().buildIndex;
    }

    public void NextScene()
    {
        // With 3 scenes at index 2, the check 3 <= 2 fails, so scene 0 loads.
        if (this.curScene + 1 <= SceneManager.sceneCountInBuildSettings - 1)
            SceneManager.LoadScene(this.curScene + 1);
        else
            SceneManager.LoadScene(0);
    }
}
