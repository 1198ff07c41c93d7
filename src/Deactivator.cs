using UnityEngine;

/// <summary>
/// Disables its GameObject after it has been active longer than timerDelay seconds. OnEnable resets
/// the timer so the object can be reused.
/// </summary>
public class Deactivator : MonoBehaviour
{
    private float timer;
    public float timerDelay = 4f;
    // Start is called before the first frame update
    void OnEnable()
    {
        timer = 0;
    }

    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        timer += Time.deltaTime;
        if(timer > timerDelay)
        {
            gameObject.SetActive(false);
        }
    }
}
