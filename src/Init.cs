/*
 * Spreads scene building over many frames behind a loading screen. For each prefab in turn, it
 * finds or creates a scene object with the prefab's name and transform. It then copies that
 * prefab's direct children under that object, one copy per timeDelay of unscaled time. Disabled
 * mesh colliders found in the copies are collected. After the last prefab, they are handed to the
 * EnableMeshCollider component on this object, the loading screen is hidden,
 * InstanceManager.Instance.StartOut is called and this component removes itself.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(EnableMeshCollider))]
public class Init : MonoBehaviour
{
    public float timeDelay = 1f;
    public GameObject[] prefabs;
    public Transform[] currentPrefab;
    public List<Transform> currentList;
    private int i;
    private int j;
    private float timer;
    public Text txt;
    public Image fill;
    public GameObject loadingScreen;
    private GameObject parent;
    private List<MeshCollider> meshCollider;
    private EnableMeshCollider enableMesh;
    private Canvas canvas;
    private GameObject instLoading;

    public void Start()
    {
        // Reset to 1 so the scene runs at normal speed; the loading timers use unscaled time
        // either way.
        Time.timeScale = 1f;
        this.canvas = Object.FindObjectOfType<Canvas>();
        this.instLoading = Object.Instantiate<GameObject>(this.loadingScreen, this.canvas.transform);
        this.instLoading.transform.localPosition = Vector3.zero;
        // The first Filled image in the loading screen becomes the progress bar, replacing any
        // fill set in the inspector.
        foreach (Image image in this.instLoading.GetComponentsInChildren<Image>())
        {
            if (image.type == Image.Type.Filled)
            {
                this.fill = image;
                break;
            }
        }
        this.txt = this.instLoading.GetComponentInChildren<Text>();
        this.enableMesh = this.GetComponent<EnableMeshCollider>();
        this.meshCollider = new List<MeshCollider>();
        // Three delays pass before the first copy is made.
        this.timer = this.timeDelay * 3f;
        this.parent = null;
        // Needs at least one prefab, since index 0 is read here; an existing scene object with the
        // same name is reused as the parent.
        this.parent = GameObject.Find(this.prefabs[this.i].name);
        if (this.parent == null)
            this.parent = new GameObject(this.prefabs[this.i].name);
        foreach (Transform child in this.prefabs[this.i].transform)
            this.currentList.Add(child);
        this.parent.transform.position = this.prefabs[this.i].transform.position;
        this.parent.transform.rotation = this.prefabs[this.i].transform.rotation;
        this.parent.transform.localScale = this.prefabs[this.i].transform.localScale;
        // currentPrefab is a snapshot of currentList, which keeps growing as later prefabs append
        // their children.
        this.currentPrefab = this.currentList.ToArray();
    }

    /// <summary>
    /// Index refers to the collected list, which holds only colliders gathered so far.
    /// </summary>
    public void EnableMeshCollider(int i)
    {
        this.meshCollider[i].enabled = true;
    }

    private void Update()
    {
        this.timer -= Time.unscaledDeltaTime;
        if (this.timer < 0f)
        {
            if (this.i < this.prefabs.Length)
            {
                if (this.j < this.currentPrefab.Length)
                {
                    // currentList still holds children of earlier prefabs, so only entries
                    // parented to the current prefab are copied. Skipped entries leave the timer
                    // below zero, so each one costs a single frame.
                    if (this.currentPrefab[this.j].transform.parent == this.prefabs[this.i].transform)
                    {
                        GameObject copy = Object.Instantiate<GameObject>(this.currentPrefab[this.j].gameObject);
                        copy.transform.parent = this.parent.transform;
                        copy.transform.localPosition = this.currentPrefab[this.j].transform.localPosition;
                        copy.transform.localRotation = this.currentPrefab[this.j].transform.localRotation;
                        copy.transform.localScale = this.currentPrefab[this.j].transform.localScale;
                        this.timer = this.timeDelay;
                        // Only colliders that start disabled are collected, for EnableMeshCollider
                        // to switch on gradually later.
                        foreach (MeshCollider childCollider in copy.GetComponentsInChildren<MeshCollider>())
                        {
                            if (!childCollider.enabled)
                                this.meshCollider.Add(childCollider);
                        }
                    }
                    ++this.j;
                }
                else
                {
                    // The child index restarts at 0, so the next prefab's pass steps over all
                    // earlier entries again.
                    this.j = 0;
                    ++this.i;
                    if (this.i >= this.prefabs.Length)
                    {
                        this.instLoading.SetActive(false);
                        this.enableMesh.meshCollider = this.meshCollider;
                        InstanceManager.Instance.StartOut();
                        Object.Destroy(this);
                    }
                    else
                    {
                        this.parent = null;
                        this.parent = GameObject.Find(this.prefabs[this.i].name);
                        foreach (Transform child in this.prefabs[this.i].transform)
                            this.currentList.Add(child);
                        if (this.parent == null)
                            this.parent = new GameObject(this.prefabs[this.i].name);
                        this.parent.transform.position = this.prefabs[this.i].transform.position;
                        this.parent.transform.rotation = this.prefabs[this.i].transform.rotation;
                        this.parent.transform.localScale = this.prefabs[this.i].transform.localScale;
                        this.currentPrefab = this.currentList.ToArray();
                    }
                }
            }
            else
            {
                this.instLoading.SetActive(false);
                this.enableMesh.meshCollider = this.meshCollider;
                InstanceManager.Instance.StartOut();
                Object.Destroy(this);
            }
        }
        // The float cast avoids integer division: with 4 prefabs and i = 1, the bar shows 0.25.
        this.fill.fillAmount = (float)this.i / this.prefabs.Length;
    }
}
