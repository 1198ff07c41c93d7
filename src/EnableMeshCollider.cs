/*
 * Turns on the listed mesh colliders one at a time, one every timeDelay seconds of unscaled time,
 * then removes this component. It idles until another script assigns a non-empty list.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnableMeshCollider : MonoBehaviour
{
    public List<MeshCollider> meshCollider;
    private int i;
    private float timer;
    public float timeDelay = 1f;

    public void Start()
    {
    }

    private void Update()
    {
        if (this.meshCollider == null || this.meshCollider.Count <= 0)
            return;
        this.timer -= Time.unscaledDeltaTime;
        if (this.timer >= 0f)
            return;
        if (this.i < this.meshCollider.Count)
        {
            this.meshCollider[this.i].enabled = true;
            ++this.i;
            this.timer = this.timeDelay;
        }
        else
            Object.Destroy(this);
    }
}
