/*
 * Registers itself with mapcontroller.Instance on Start, carrying its id, sprite and rotate flag.
 */
using UnityEngine;

public class MapMark : MonoBehaviour
{
    public int id;
    public Sprite MarkSprite;
    public bool Rotate;
	// Use this for initialization
	void Start ()
    {
        mapcontroller.Instance.AddMark(this);
	}
}
