/*
 * Starts a single-mode asynchronous scene load and shows the loading panel, if one is set, while
 * it runs.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadingManager : MonoBehaviour
{
    private static LoadingManager _instance;

    [SerializeField] GameObject loadingPanel;

    public static LoadingManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(LoadingManager)) as LoadingManager;
            }
            return _instance;
        }
    }

    /// <summary>
    /// Clearing the cache makes the next Instance access search the newly loaded scene.
    /// </summary>
    private void OnDestroy()
    {
        _instance = null;
    }

    public void LoadSceneAsync(string name)
    {
        SceneManager.LoadSceneAsync(name, LoadSceneMode.Single);
        if (loadingPanel != null)
        {
            loadingPanel.SetActive(true);
        }
    }
}
