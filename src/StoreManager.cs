/*
 * Keeps the coin balance in PlayerPrefs under "Coins", starting from 0.
 */
using UnityEngine;

public static class StoreManager {

	public static int GetCoins(){
		return PlayerPrefs.GetInt ("Coins", 0);
	}

	public static void AddCoins(int coins){
		PlayerPrefs.SetInt ("Coins", GetCoins () + coins);
	}
}
