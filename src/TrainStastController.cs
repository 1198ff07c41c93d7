/*
 * Singleton component that resets the train's live status from its stats on Start and checks spare
 * capacity.
 */
using UnityEngine;

public class TrainStastController : MonoBehaviour {

	private static TrainStastController _instance;

	public TrainStast stats;
	public TrainCurrentStatus status;
	public float askDistance;

	public static TrainStastController Instance {
		get {
			// Finds the scene instance lazily on first access; FindObjectOfType gives null if none
			// exists.
			if (_instance == null) {
				_instance = FindObjectOfType<TrainStastController> ();
			}
			return _instance;
		}
	}
	
	// Use this for initialization
	void Start () {
		SetStartStatusValue ();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void SetStartStatusValue(){
		status = new TrainCurrentStatus ();
		status.speed = 0;
		status.isDoor = false;
		status.durability = stats.durability;
		status.capacity = 0;
	}

	public bool CheckCapacity(){
		// Strict less-than: with totalCapacity 10, capacity 9 passes and 10 fails.
		return (status.capacity < stats.totalCapacity);
	}
}
