/*
 * Serializable player progress record. Each new instance starts with zero stage, score and coins,
 * uses knife 0, owns knives 0 through 7, and writes a debug log line.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class PlayerData
{
	public int reachedStage;
	public int highestScore;
	public int totalCoin; 

	public int usingKnifeIndex;
	public List<int> ownKnifeIndex = new List<int>();

	public PlayerData()
	{
		reachedStage = 0;
		highestScore = 0;
		totalCoin = 0;
		usingKnifeIndex = 0;

		ownKnifeIndex.AddRange(new List<int>() { 0, 1, 2, 3, 4, 5, 6, 7 });

        Debug.Log("new Player");
	}
}
