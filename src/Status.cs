/*
 * Movement states with explicit values zero to five, unchanged if reordered.
 */
using UnityEngine;

public enum Status {
	walk = 0,
	stay = 1,
	run = 2,
	sit = 3,
	other = 4,
	walkInTrain = 5
};
