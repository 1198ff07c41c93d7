/*
 * Test screen that loads a character sheet and ad data, printing progress to a text field. Each
 * source sets a flag when it finishes. The loading panel, shown on enable, is hidden when the ad
 * callback fires, or when the sheet loads after the ad data has already arrived.
 */
using UnityEngine;
using UnityEngine.UI;

using UnityEngine.SceneManagement;

public class TestAds : MonoBehaviour 
{
	[SerializeField]
	GameObject loadingPanel;
	[SerializeField]
	Text charText;
	[SerializeField]
	string bookId;

	bool adsLoaded;
	bool balanceLoaded;

	void Start ()
	{
		
		charText.text = "Загрузка данных..\n";
		// OnLoad is called when the book finishes, whether it came from the cloud or from a file.
		LANRIDORCloud.FetchBook(bookId, OnLoad);
	}

	void OnEnable ()
	{
		loadingPanel.SetActive(true);
		// Listener is added on enable and removed on disable, so no callback reaches a disabled
		// object.
		GBNHZinit.AddOnLoadListener(OnAdsLoad);
	}
	void OnDisable ()
	{
		GBNHZinit.RemoveOnLoadListener(OnAdsLoad);
	}

	void OnAdsLoad(bool ok)
	{
		charText.text += ok ? "Загружены данные по Crosspromo и Youtube\n" : "Не загружены данные по Crosspromo и Youtube\n";
		adsLoaded = true;
		loadingPanel.SetActive(false);
	}


	void OnLoad (string id, bool success) 
	{
		// The callback can report other books, so only this one is handled.
		if ( id == bookId ) 
		{
			// Reads the "characters" sheet as CharInfo rows. Null means no rows were found, from
			// either the cloud or the file.
			CharInfo[] chars = LANRIDORCloud.ReadSheet<CharInfo>(bookId, "characters");

			if ( chars != null ) 
			{
				charText.text += success ? "Облако доступно\nЗагружены данные из <b>облака</b>\n" : "<color=red>Облако недоступно</color>\nЗагружены данные из <b>файла</b>\n";
				for ( int i = 0; i < chars.Length; i++ ) 
				{
					charText.text += i + " - " + chars[i].name + " (" + chars[i].age + ") <color=red>" + chars[i].health + "</color>\n";
				}
			}
			else
			{
				charText.text += success ? "Облако доступно\nДанных нет\n" : "<color=red>Облако недоступно</color>\nДанных в файле нет\n";
			}

			balanceLoaded = true;

			// Hides the panel here only if the ad callback already ran. Otherwise OnAdsLoad hides
			// it later.
			if ( adsLoaded ) 
			{
				loadingPanel.SetActive(false);
			}
		}
	}

	public void Restart()
	{
		loadingPanel.SetActive(true);
		SceneManager.LoadScene(0);
	}

	public void Reward()
	{
		charText.text = "Reward\n";
	}

	[System.Serializable]
	public class CharInfo
	{
		public string name;
		public int age;
		public float health;
	}
}
