/*
 * Holds the AudioSources for in-game sounds behind a cached static Instance, and turns a single
 * input value into engine pitch and volume.
 */
using UnityEngine;
using UnityEngine.Audio;

public class SndGameManager : MonoBehaviour
{
    private static SndGameManager _instance;

    public static SndGameManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(SndGameManager)) as SndGameManager;
            }
            return _instance;
        }
    }

    public AudioSource sndEngine;
    public float minPitch;
    public float maxPitch;

    public AudioSource sndSpeedUp;
    public AudioSource sndSpeedFall;
    public AudioSource sndStation;

    public AudioSource sndBtnClick;
    public AudioSource sndCash;
    public AudioSource sndDoor;
    public AudioSource sndADS;
    public AudioSource sndDoorADS;

    public AudioSource sndGudok;
	
	public AudioSource sndFall;

    public AudioSource sndMusic;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void ChangeEngineSound(float incomeValue)
    {
        // Pitch is minPitch plus the input, clamped to the pitch range; volume is the square root
        // of the input minus 0.005 divided by it. With minPitch 1, maxPitch 2 and input 0.25,
        // pitch is 1.25 and volume is 0.5 - 0.02 = 0.48.
        sndEngine.pitch = Mathf.Clamp(minPitch + incomeValue, minPitch, maxPitch);
        sndEngine.volume = Mathf.Pow(incomeValue, 0.5f) - 0.005f / incomeValue;
    }
}
