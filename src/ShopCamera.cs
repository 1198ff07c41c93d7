/*
 * Eases the camera toward a target pose set by SetPosition, moving it a fraction of the remaining
 * gap each frame so it slows near the target.
 */
using UnityEngine;

public class ShopCamera : MonoBehaviour
{
    public float translateFactor = 5f;
    public float rotateFactor = 2f;
    private Vector3 newPos;
    private Quaternion newRot;

    private void Awake()
    {
        this.newPos = transform.position;
        this.newRot = transform.rotation;
    }

    private void Update()
    {
        // At 60 fps, 0.016 × 5 = 0.08 covers 8% of the remaining distance per frame; fractions
        // above 1 are clamped.
        transform.position = Vector3.Lerp(transform.position, this.newPos, Time.deltaTime * this.translateFactor);
        transform.rotation = Quaternion.Lerp(transform.rotation, this.newRot, Time.deltaTime * this.rotateFactor);
    }

    public void SetPosition(Transform pos)
    {
        this.newPos = pos.position;
        this.newRot = pos.rotation;
    }
}
