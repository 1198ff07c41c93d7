/*
 * Component holding Inspector-assigned scene references for a train line; no logic.
 */
using UnityEngine;

public class TrainLine : MonoBehaviour {

	public GameObject target;
	public GameObject startPoint;
	public GameObject outPoint;
	public GameObject trainCamera;
	public GameObject carriedgeCamera;
}
