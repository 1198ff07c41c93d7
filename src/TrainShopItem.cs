/*
 * Serializable shop entry with name, cost, ownership flag and required level.
 */
using UnityEngine; 

[System.Serializable]
public class TrainShopItem {
	
	[SerializeField]
	public string name;
	[SerializeField]
	public float cost;
	[SerializeField]
	public bool isOwn;
	[SerializeField]
	public int lvlNeed;
}
