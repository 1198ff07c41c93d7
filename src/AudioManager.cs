/*
 * Plays music and sound effects through one scene-wide manager reached by the static Instance
 * property. Awake destroys its object when another manager exists, or else sets up a 2D source for
 * interface sounds. Start gathers one AudioSource per child object into a pool for positioned
 * sounds. PlayMusic switches the track on the AudioSource of the manager's own object.
 */
using UnityEngine;
using UnityEngine.Audio;

/// <summary>
/// Менеджер звуков.
/// </summary>
public class AudioManager : MonoBehaviour
{
    public static AudioManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(AudioManager)) as AudioManager;
            }
            return _instance;
        }
    }

    private static AudioManager _instance = null;

    [SerializeField] AudioClip menuMusic;
    [SerializeField] AudioClip gameMusic;
    [SerializeField] AudioClip clickClip;
    [SerializeField] AudioClip applyClip;
    [SerializeField] AudioClip deniedClip;

    AudioSource musicSource;
    AudioSource source2d;
    Source[] sources;

    class Source
    {
        public AudioSource source;
        public Transform sourceTransform;
    }

    void Awake()
    {
        AudioManager[] otherManagers = FindObjectsOfType<AudioManager>();
        // When more than one manager is found, this object is destroyed at once and none of its
        // sources are set up.
        if (otherManagers != null && otherManagers.Length > 1)
        {
            DestroyImmediate(gameObject);
        }
        else
        {
            musicSource = GetComponent<AudioSource>();
            source2d = gameObject.AddComponent<AudioSource>();
            source2d.playOnAwake = false;
            source2d.spatialBlend = 0;
            source2d.maxDistance = 3000;
            source2d.minDistance = 2000;
            source2d.rolloffMode = AudioRolloffMode.Linear; // оставляем громкость без изменений по расстоянию
            source2d.volume = 1;
        }
    }

    void Start()
    {
        // The pool is built here, so the positioned PlaySound overload must not run before Start;
        // a child without an AudioSource gives a pool entry whose source is null.
        sources = new Source[transform.childCount];
        for (int i = 0; i < transform.childCount; i++)
        {
            sources[i] = new Source();
            sources[i].source = transform.GetChild(i).GetComponent<AudioSource>();
            sources[i].sourceTransform = transform.GetChild(i);
        }
    }

    public void PlayMusic(int state)
    {
        if (musicSource != null)
        {
            {
                // State 0 selects the menu track and any other value the game track; the track
                // restarts only when nothing plays or the clip differs, so a second PlayMusic(0)
                // leaves the menu music running.
                AudioClip clip = state != 0 ? gameMusic : menuMusic; // current music

                if (!musicSource.isPlaying || musicSource.clip != clip)
                {
                    musicSource.clip = clip;
                    musicSource.Play();
                }
            }

        }
    }

    public void PlaySound(AudioClip clip, Transform sourceTransform, float volume = 1)
    {
        if (clip != null && sourceTransform != null)
        {
            for (int i = 0; i < sources.Length; i++)
            {
                // Takes the first idle pooled source and moves its child object to the requested
                // position; when every source is busy, the sound is dropped.
                if (sources[i].sourceTransform == null || !sources[i].source.isPlaying)
                {
                    sources[i].sourceTransform.position = sourceTransform.position;
                    sources[i].source.volume = volume;
                    sources[i].source.PlayOneShot(clip);
                    return;
                }
            }
        }
    }

    public void PlaySound(AudioClip clip, float volume = 1)
    {
        // The 2D source keeps volume 1, so the volume argument is the effective scale of the
        // one-shot.
        source2d.PlayOneShot(clip, volume);
    }

    public void ClickSound()
    {
        PlaySound(clickClip, 0.5f);
    }

    public void ApplySound()
    {
        PlaySound(applyClip, 1f);
    }

    public void DeniedSound()
    {
        PlaySound(deniedClip, 1f);
    }
}
