/*
 * Deactivates every listed object when the scene starts.
 */
using UnityEngine;

public class TestActivator : MonoBehaviour 
{
	[SerializeField]
	GameObject[] testObjects;

	void Start () 
	{
		foreach (var go in testObjects) 
		{
			go.SetActive(false);
		}
	}
}
