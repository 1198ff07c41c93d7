using UnityEngine;

/// <summary>
/// Marks a place where the camera can stand (see CameraControl).
/// </summary>
public class CameraPlace : MonoBehaviour
{
}
