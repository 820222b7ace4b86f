/*
 * Holds the game's built-in catalog: reward offers, player skins and coin packs, plus lists for
 * promoted games and photos. Awake fills the lists in a fixed order, starts a coroutine that waits
 * on INTRASERVICE before filling Moregames and raising OnMoregamesReady, and subscribes
 * onPurchased to purchase callbacks. Start then has each collectable check its bought and equipped
 * state, and a store-redeem callback repeats that check and calls Changed on each one. The data
 * classes at the end extend Data and append their own fields to the base ToString.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Database : Service<Database>
{
    public PlayerSkinData SelectedPlayerSkin = null;
    
    /// <summary>
    /// Typed as CollectableData but filled with PlayerSkinData entries, so PlayerSkinData must
    /// derive from CollectableData.
    /// </summary>
    public List<CollectableData> Collectables = new List<CollectableData>();
    public List<PurchaseData> Purchases = new List<PurchaseData>();
    public List<RewardData> Rewards = new List<RewardData>();
    /// <summary>
    /// Stays empty until the getMoregames coroutine finishes, so readers should wait for
    /// OnMoregamesReady before using it.
    /// </summary>
    public List<MoreData> Moregames = new List<MoreData>();
    public List<PhotoData> Photos = new List<PhotoData>();
    /// <summary>
    /// Raised once, at the end of getMoregames. Because it is a plain Action field, assigning with
    /// = replaces earlier listeners, and a listener added after it has fired is never called.
    /// </summary>
    public Action OnMoregamesReady = null;

    /// <summary>
    /// Subclasses that override Awake must call the base version, or every list stays empty.
    /// </summary>
    protected virtual void Awake()
    {
		// The message text repeats the coin amount inside a Unity rich-text color tag, separately
		// from Coins, so changing one value means changing the other as well.
		Rewards.Add (new RewardData {
			Message = "Watch a video to earn <color=#FFD000>50</color> coins!",
            Coins = 50,
            Id = "reward1",
			Type = RewardType.VideoAd,
            Weight = 0.4f
        });
        
        Rewards.Add(new RewardData {
            Message = "Share a picture to friends to earn <color=#FFD000>20</color> coins!",
			Coins = 20,
            Id = "reward2",
            Type = RewardType.SharePhoto,
            Weight = 0.3f
        });

        Rewards.Add(new RewardData {
            Message = "Share a gameplay video to earn <color=#FFD000>20</color> coins!",
			Coins = 20,
            Id = "reward3",
            Type = RewardType.ShareVideo,
            Weight = 0.3f
        });
    
        Rewards.Add(new RewardData {
            Message = "Rate our game to earn <color=#FFD000>30</color> coins!",
			Coins = 30,
            Id = "reward4",
            Type = RewardType.Rating,
            Weight = 0.2f
        });
        
        Rewards.Add(new RewardData {
            Message = "Earn <color=#FFD000>15</color> coins - piece of cake!",
            Coins = 15,
            Id = "reward5",
            Type = RewardType.Free,
            Weight = 0.1f
        });

        // The default skin costs 0, and every skin after it costs 500. Each Id is different from
        // the others.
        Collectables.Add(new PlayerSkinData {
            Id = "default",
            Cost = 0,
            Name = "Bloomy",
            Description = "Your default (and so cute!) ascender.",
            OwnedItem = OWN.SKIN.Default,
            IsSelectable = true
                   
        });

        Collectables.Add(new PlayerSkinData {
            Id = "mario",
            Cost = 500,
            Name = "Darkio",
            Description = "No more mushrooms, only darkness.",
            OwnedItem = OWN.SKIN.Mario,
            IsSelectable = true
        });

        Collectables.Add(new PlayerSkinData {
            Id = "sonic",
            Cost = 500,
            Name = "Darkonic",
            Description = "Trading these strange red coins for some nice yellow rings.",
            OwnedItem = OWN.SKIN.Sonic,
            IsSelectable = true
        });

        Collectables.Add(new PlayerSkinData {
            Id = "link",
            Cost = 500,
            Name = "Darklin",
            Description = "New places, still mute. At least there's no more \"Hey, listen!\"",
            OwnedItem = OWN.SKIN.Link,
            IsSelectable = true
        });

        // The \n in Name splits the displayed name over two lines.
        Collectables.Add(new PlayerSkinData {
            Id = "homer",
            Cost = 500,
            Name = "Darker\nSimpson",
            Description = "The things we do for a donut.",
            OwnedItem = OWN.SKIN.HomerSimpson,
            IsSelectable = true
        });

        Collectables.Add(new PlayerSkinData {
            Id = "jack",
            Cost = 500,
            Name = "Jack\nDarkington",
            Description = "No christmas after this nightmare.",
            OwnedItem = OWN.SKIN.JackSkellington,
            IsSelectable = true
        });

        Collectables.Add(new PlayerSkinData {
            Id = "sally",
            Cost = 500,
            Name = "Sally\nDarkenstein",
            Description = "Did her arms fell off again?",
            OwnedItem = OWN.SKIN.Sally,
            IsSelectable = true
        });

        Collectables.Add(new PlayerSkinData {
            Id = "boomy",
            Cost = 500,
            Name = "Dark Boomy",
            Description = "Escaped from zombie land, to limbo. At least his brain is not exploding.",
            OwnedItem = OWN.SKIN.Boomy,
            IsSelectable = true
        });

        Collectables.Add(new PlayerSkinData {
            Id = "cat",
            Cost = 500,
            Name = "Darkat",
            Description = "Curiosity didn't kill the cat. But led it to limbo.",
            OwnedItem = OWN.SKIN.Cat,
            IsSelectable = true
        });

        Collectables.Add(new PlayerSkinData {
            Id = "harley",
            Cost = 500,
            Name = "Darkley Quinn",
            Description = "No Mr. J in here.",
            OwnedItem = OWN.SKIN.Harley,
            IsSelectable = true
        });
    
        Collectables.Add(new PlayerSkinData {
            Id = "pikachu",
            Cost = 500,
            Name = "Darkichu",
            Description = "Should we call this a pokemon go up?",
            OwnedItem = OWN.SKIN.Pikachu,
            IsSelectable = true
        });

        Collectables.Add(new PlayerSkinData {
            Id = "sailor",
            Cost = 500,
            Name = "Darkailor Moon",
            Description = "In the name of the moon, i'll darken you!",
            OwnedItem = OWN.SKIN.Sailor,
            IsSelectable = true
        });

        Collectables.Add(new PlayerSkinData {
            Id = "vader",
            Cost = 500,
            Name = "Dark Vader",
            Description = "Feel the power of the dark side.",
            OwnedItem = OWN.SKIN.Vader,
            IsSelectable = true
        });

        Collectables.Add(new PlayerSkinData {
            Id = "wolverine",
            Cost = 500,
            Name = "Darkverine",
            Description = "Let's go up, bub.",
            OwnedItem = OWN.SKIN.Wolverine,
            IsSelectable = true
        });

        // This pack has Price 0 and sets no ItemKey, so ItemKey keeps the enum's default value.
        Purchases.Add(new PurchaseData {
            Name = "50 coins",
            Coins = 50,
            Currency = "$",
            Price = 0,
            Id = "watchvideo",
            IconResource = "watchvideo"
        });

        // Example of coins per unit of price: 1500 / 0.99 ≈ 1515, 5000 / 2.99 ≈ 1672 and 12500 /
        // 5.99 ≈ 2087. ItemKey ties the pack to its in-app item, and IconResource picks the sprite
        // under Icons/.
        Purchases.Add(new PurchaseData {
			Name = "1500 Coins",
            ItemKey = KEY.InAPP_ITEM.da_coins_tier_1,
			Coins = 1500,
            Currency = "$",
            Price = 0.99f,
            Id = "coins1500",
            IconResource = "buycoins1"
        });

        Purchases.Add(new PurchaseData {
			Name = "5000 Coins",
            ItemKey = KEY.InAPP_ITEM.da_coins_tier_3,
			Coins = 5000,
            Currency = "$",
            Price = 2.99f,
            Id = "coins5000",
            IconResource = "buycoins3"
        });

        Purchases.Add(new PurchaseData {
			Name = "12500 Coins",
            ItemKey = KEY.InAPP_ITEM.da_coins_tier_6,
			Coins = 12500,
            Currency = "$",
            Price = 5.99f,
            Id = "coins12500",
            IconResource = "buycoins6"
        });

        // Load moregames once the service is ready
        StartCoroutine(getMoregames());

        // Subscribed in Awake and never removed, so the handler stays registered
        // for as long as the delegate holds it.
        INTRASERVICE.DelegatePurchase += onPurchased;
    }

    /// <summary>
    /// Unity runs Start after Awake, so Collectables is already filled when this loop runs.
    /// </summary>
    protected virtual void Start()
    {
		for (int ctr = 0; ctr < Collectables.Count; ctr++)
			Collectables [ctr].CheckBoughtAndEquipped ();
    }

    /// <summary>
    /// Polls Ajax_IsReady once per frame through yield return null, with no timeout. If it never
    /// becomes ready, Moregames stays empty and OnMoregamesReady never fires.
    /// </summary>
    private IEnumerator getMoregames()
    {
        while (!INTRASERVICE.Ajax_IsReady())
            yield return null;

        var app_info = INTRASERVICE.GetAppPromoInfo();

		// Each entry maps descr to Name, url_icon to ImageUrl and url_site to MoreUrl. Description
		// is left null.
		foreach (CTE.APP_INFO_STRUCT info in app_info.Values) {
			Moregames.Add (new MoreData () {
				Name = info.descr,
				ImageUrl = info.url_icon,
				MoreUrl = info.url_site
			});
		}

        // Inform listeners
        if(OnMoregamesReady!= null)
            OnMoregamesReady();
    }

    /// <summary>
    /// Only CB_STORE_REDEEM triggers a refresh. The item argument is ignored, so every collectable
    /// is rechecked, not only the one redeemed.
    /// </summary>
    private void onPurchased(CTE.InAPP_CODE code, KEY.InAPP_ITEM item){
        if (code == CTE.InAPP_CODE.CB_STORE_REDEEM)
			for (int ctr = 0; ctr < Collectables.Count; ctr++) {
				// The state is rechecked before Changed is called, so listeners see the refreshed
				// bought and equipped values.
				Collectables [ctr].CheckBoughtAndEquipped ();
				Collectables [ctr].Changed ();
			}
    }
}

[Serializable]
public class MoreData : Data {
    public string Name;
    public string Description;
    public string ImageUrl;
    public string MoreUrl;
    
    public MoreData() : base() { }
    /// <summary>
    /// The field list follows base.ToString() directly, with no separator between them.
    /// </summary>
    public override string ToString ()
    {
        return base.ToString () + String.Format ("Name: {0}, Description: {1}, ImageUrl: {2}, MoreUrl: {3}", Name, Description, ImageUrl, MoreUrl);
    }
}

[Serializable]
public class PhotoData : Data {
    public Texture2D Texture;
    public int Score;
    
    public PhotoData() : base() { }
    public override string ToString ()
    {
        // Calls Texture.ToString() directly, so a null Texture throws here instead of printing.
        return base.ToString () + String.Format ("Texture: {0}, Score: {1}", Texture.ToString(), Score);
    }
}

[Serializable]
public class PurchaseData : Data {
    public string IconResource;
    public string Name;
    public string Currency;
    
    public float Price;
    public int Coins;
    public KEY.InAPP_ITEM ItemKey;


    /// <summary>
    /// The sprite is cached at runtime and kept out of serialization.
    /// </summary>
    [NonSerialized] Sprite icon;
    /// <summary>
    /// Loads lazily on first access. For example, IconResource "buycoins1" loads "Icons/buycoins1".
    /// If Resources.Load finds nothing, icon stays null and the load is tried again on every
    /// access.
    /// </summary>
    public Sprite Icon { get { if(icon == null) icon = Resources.Load<Sprite>("Icons/" + IconResource); return icon; } }

    public PurchaseData() : base() { }
    public override string ToString ()
    {
        return base.ToString () + String.Format ("IconResource: {0}, Name: {1}, Currency: {2}, Price: {3}, Coins: {4}, Item Key {5}", IconResource, Name, Currency, Price, Coins, ItemKey);
    }
}

[Serializable]
public class RewardData : Data {
    public RewardType Type;
    public string Message;
    
    public float Weight;
    public int Coins;

    public RewardData() : base() { }
    public override string ToString ()
    {
        // Type.ToString() prints the enum member's name, such as VideoAd, rather than its number.
        return base.ToString () + String.Format ("Type: {0}, Message: {1}, Weight: {2}, Coins: {3}", Type.ToString(), Message, Weight, Coins);
    }
}
