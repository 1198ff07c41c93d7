/*
 * Pause has value zero, so a default GameStatus means Pause.
 */
using UnityEngine;

public enum GameStatus
{
		Pause,
		Game,
		Menu,
	Tutorial
}
