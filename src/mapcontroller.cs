using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The map screen: an image under markParent for each MapMark, placed at the mark's x and z times
/// scale and turned with it where Rotate is set.
/// </summary>
public class mapcontroller : MonoBehaviour
{
    static mapcontroller _instance;
    public static mapcontroller Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<mapcontroller>();
            }
            return _instance;
        }
    }

    public RectTransform markParent;
    public float scale = 0.1f;

    List<MapMark> marks = new List<MapMark>();
    List<Image> images = new List<Image>();

    public void AddMark(MapMark mark)
    {
        GameObject go = new GameObject("Mark" + mark.id);
        Image image = go.AddComponent<Image>();
        image.sprite = mark.MarkSprite;
        go.transform.SetParent(markParent, false);
        marks.Add(mark);
        images.Add(image);
        UpdateMark(marks.Count - 1);
    }

    void Update()
    {
        for (int i = 0; i < marks.Count; i++)
        {
            UpdateMark(i);
        }
    }

    void UpdateMark(int i)
    {
        Vector3 pos = marks[i].transform.position;
        images[i].transform.localPosition = new Vector3(pos.x, pos.z, 0) * scale;
        if (marks[i].Rotate)
        {
            images[i].transform.localEulerAngles = new Vector3(0, 0, -marks[i].transform.eulerAngles.y);
        }
    }
}
