using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the camera at one of its places. The train's own places come first (constIndex is the
/// last of them); stations add and remove theirs.
/// </summary>
public class CameraControl : MonoBehaviour
{
    static CameraControl _instance;
    public static CameraControl Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<CameraControl>();
            }
            return _instance;
        }
    }

    public List<CameraPlace> places;
    public int currentIndex;
    public int constIndex;

    void Update()
    {
        FollowPlace();
    }

    /// <summary>
    /// i is clamped into the list.
    /// </summary>
    public void ChangePlaceDir(int i)
    {
        currentIndex = i;
        ClampIndex();
        FollowPlace();
    }

    public void AddCameraPlaces(CameraPlace[] p)
    {
        places.AddRange(p);
    }

    public void RemoveCameraPlaces(CameraPlace[] p)
    {
        foreach (var item in p)
        {
            places.Remove(item);
        }
        ClampIndex();
    }

    void ClampIndex()
    {
        currentIndex = Mathf.Clamp(currentIndex, 0, places.Count - 1);
    }

    void FollowPlace()
    {
        transform.position = places[currentIndex].transform.position;
        transform.rotation = places[currentIndex].transform.rotation;
    }
}
