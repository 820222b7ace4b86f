using UnityEngine;

/// <summary>
/// The player's coins, kept in PlayerPrefs under Hub's coinsPlayerPrefsKey.
/// </summary>
public class CoinsManager : Service<CoinsManager>
{
	public int coinsAmount
	{
		get { return PlayerPrefs.GetInt(Service<Hub>.Instance.coinsPlayerPrefsKey); }
	}

	public void AddCoins(int amount)
	{
		PlayerPrefs.SetInt(Service<Hub>.Instance.coinsPlayerPrefsKey, coinsAmount + amount);
	}
}
