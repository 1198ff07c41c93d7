using UnityEngine;

public class FakeMenu : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Loads the scene at build index 1 as soon as this starts.
        Application.LoadLevel(1);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
