/*
 * Rarity levels for prizes, numbered 1 to 3 from Common to Rare.
 */
using UnityEngine;

[System.Serializable]
public enum PrizeRarity
{
	Common = 1,
	Moderate = 2,
	Rare = 3
}
