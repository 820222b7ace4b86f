using System;
using UnityEngine;

/// <summary>
/// One shop entry for one skin. Its button equips the skin, paying its Cost in coins first when it is not
/// bought yet; with too few coins nothing happens.
/// </summary>
public class UISkins : MonoBehaviour
{
	public Action<Data> OnBought;

	public string collectableId;

	public void OnButtonClick()
	{
		CollectableData skin = Service<Database>.Instance.Collectables.Find(c => c.Id == collectableId);

		if(!skin.IsBought)
		{
			if(Service<CoinsManager>.Instance.coinsAmount < skin.Cost)
				return;

			Service<CoinsManager>.Instance.AddCoins(-skin.Cost);
		}

		if(OnBought != null)
			OnBought(skin);
	}
}
