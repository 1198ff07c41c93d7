/*
 * Keeps the campaign SaveContainer and reads or writes it as campain.xml under
 * Application.persistentDataPath; ShopManager loads it in Awake and saves it at the end of its
 * Init.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.IO;

[System.Serializable]
public class SaveManager : MonoBehaviour
{
    private static SaveManager _instance = null;
    public static SaveManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(SaveManager)) as SaveManager;
            }
            return _instance;
        }
    }

    public SaveContainer saveData;

    public void LoadData()
    {
        try
        {
            saveData = SaveContainer.Load(Path.Combine(Application.persistentDataPath, "campain.xml"));
        }
        catch
        {
            // Any failure to read keeps the previous saveData; when that has no cells and a
            // ShopManager exists, the shop's saver is asked to SaveFile.
            if (saveData.campainSaver.Length < 1 && ShopManager.Instance)
            {
                ShopManager.Instance.saver.SaveFile();
            }
        }

    }

    public void SaveData()
    {
        saveData.Save(Path.Combine(Application.persistentDataPath, "campain.xml"));
    }

    public void Start()
    {

    }
}
