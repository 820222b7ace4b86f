/*
 * Five tests exercise the skin shop, a store redeem and the promoted-apps list. Each one starts
 * the game with Play.Start, then seeds or reads state through PlayerPrefs, the INTRASERVICE
 * owned-store list and the Database service. The shop tests then check the status text that
 * Scene.Execute returns.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class ShopTests
{
	/// <summary>
	/// Single throws if no collectable or more than one has this id, so a mistyped id fails the
	/// test at once.
	/// </summary>
	private static PlayerSkinData Skin(string id)
	{
		return (PlayerSkinData)Service<Database>.Instance.Collectables.Single(collectable => collectable.Id == id);
	}

	[Fact]
	public void BuyingASkinSpendsItsCostEquipsItAndARestartKeepsIt()
	{
		Scene scene = Play.Start();
		PlayerPrefs.SetInt(Service<Hub>.Instance.coinsPlayerPrefsKey, 1200);

		// 1200 coins drop to 700, so buying mario costs 500.
		Assert.EndsWith("coins=700 skin=mario", scene.Execute("buy mario"));
		// After the purchase Default reads 1 and Mario reads 2; after the next step the two values
		// swap, which shows 2 marking the equipped skin and 1 an owned one.
		Assert.Equal(new[] { 1, 2 }, new[] { INTRASERVICE.Owned_StoreList(OWN.SKIN.Default, -1), INTRASERVICE.Owned_StoreList(OWN.SKIN.Mario, -1) });
		Assert.Same(Skin("mario"), Service<Database>.Instance.SelectedPlayerSkin);
		Assert.Same(Resources.LoadAll("PlayerSkins/Mario/player")[3], Service<Hub>.Instance.playerHead.sprite);
		// Going back to an owned skin charges nothing, so coins stay at 700.
		Assert.EndsWith("coins=700 skin=default", scene.Execute("buy default"));
		Assert.Equal(new[] { 2, 1 }, new[] { INTRASERVICE.Owned_StoreList(OWN.SKIN.Default, -1), INTRASERVICE.Owned_StoreList(OWN.SKIN.Mario, -1) });

		// The status after rebuilding must still show 700 coins and the default skin, so both have
		// to come back from what was stored.
		scene = Scene.Build();
		Assert.EndsWith("coins=700 skin=default", scene.Execute("wait 1"));
		Assert.EndsWith("coins=700 skin=mario", scene.Execute("buy mario"));
	}

	[Fact]
	public void TooFewCoinsBuyNothing()
	{
		Scene scene = Play.Start();
		PlayerPrefs.SetInt(Service<Hub>.Instance.coinsPlayerPrefsKey, 499);

		// Coins and the equipped skin stay unchanged when the balance falls short.
		Assert.EndsWith("coins=499 skin=default", scene.Execute("buy sonic"));
		Assert.Equal(0, INTRASERVICE.Owned_StoreList(OWN.SKIN.Sonic, -1));
		Assert.False(Skin("sonic").IsBought);
	}

	[Fact]
	public void AStoreRedeemRechecksEveryCollectableAndTellsItsListeners()
	{
		Play.Start();
		int told = 0;
		// The listener is attached before the redeem so that any change event raised by it is
		// counted.
		Skin("link").OnChanged += data => told++;
		// Writing 1 marks Link as owned but not equipped, which is why IsEquipped stays false
		// after the redeem.
		INTRASERVICE.Owned_StoreList(OWN.SKIN.Link, 1);

		INTRASERVICE.DelegatePurchase(CTE.InAPP_CODE.CB_STORE_REDEEM, KEY.InAPP_ITEM.da_coins_tier_1);
		Assert.True(Skin("link").IsBought);
		Assert.False(Skin("link").IsEquipped);
		Assert.True(told > 0);
	}

	[Fact]
	public void MoreGamesListsThePromotedAppsOnceTheBackendIsReady()
	{
		string file = Path.GetTempFileName();
		File.WriteAllText(file, "Runner\ticon1.png\thttps://runner.test\nJumper\ticon2.png\thttps://jumper.test\n");
		// Play.Start has to read the promo file here, because the finally block clears the
		// variable and deletes the file right after.
		Environment.SetEnvironmentVariable("APP_PROMO_FILE", file);
		try
		{
			Play.Start();
		}
		finally
		{
			Environment.SetEnvironmentVariable("APP_PROMO_FILE", null);
			File.Delete(file);
		}

		// Each tab-separated line becomes one entry, in file order.
		Assert.Equal(new[] { "Runner icon1.png https://runner.test", "Jumper icon2.png https://jumper.test" },
			Service<Database>.Instance.Moregames.Select(game => game.Name + " " + game.ImageUrl + " " + game.MoreUrl));
	}

	[Fact]
	public void WithNoPromotedAppsTheListIsEmptyAndListenersAreStillTold()
	{
		Play.Start();
		GameObject holder = new GameObject("Database");
		// While the holder is inactive, AddComponent does not yet run Database's Awake, so the
		// listener can be attached first.
		holder.SetActive(false);
		Database database = holder.AddComponent<Database>();
		bool told = false;
		database.OnMoregamesReady += () => told = true;

		// Activating runs Awake; with no promo file set, the ready event must still fire.
		holder.SetActive(true);
		Assert.True(told);
		Assert.Empty(database.Moregames);
	}
}
