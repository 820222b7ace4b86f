/*
 * At start it subscribes OnPurchase to every skin's OnBought event and, if the store has no
 * record, records the default skin and default level with state 2. It then refreshes the bought
 * and equipped flags on every collectable and applies the equipped player skin. OnPurchase
 * unequips the current skin, marks the new one bought and equipped, and swaps the hub's player
 * sprites.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkinsLoader : Service<SkinsLoader>
{
    [SerializeField]private UISkins[] skins;
    
    private void Start()
    {
        for (int i = 0; i < skins.Length; i++)
        {
            skins[i].OnBought += OnPurchase;
        }

        // Owned_StoreList is called with -1 to read a state code. This code treats 2 as the
        // equipped skin's state and 1 as a formerly equipped skin's state, and writes 2 for the
        // default when the code read is 0.
        if (INTRASERVICE.Owned_StoreList(OWN.SKIN.Default, -1) == 0)
        {
            INTRASERVICE.Owned_StoreList(OWN.SKIN.Default, 2);
        }

        if (INTRASERVICE.Owned_StoreList(OWN.LEVEL.Default, -1) == 0)
        {
            INTRASERVICE.Owned_StoreList(OWN.LEVEL.Default, 2);
        }

        for (int i = 0; i < Service<Database>.Instance.Collectables.Count; i++)
        {
            Service<Database>.Instance.Collectables[i].CheckBoughtAndEquipped();

            // If more than one skin reports equipped, the last one in the list becomes the
            // selected skin.
            if (Service<Database>.Instance.Collectables[i] is PlayerSkinData && Service<Database>.Instance.Collectables[i].IsEquipped)
            {
                Service<Database>.Instance.SelectedPlayerSkin = (PlayerSkinData)Service<Database>.Instance.Collectables[i];
            }
        }

        // Applies the selected skin again and loads its sprites. Because it is also newSkin, it is
        // unequipped and then equipped again, so it ends equipped with state 2.
        OnPurchase(Service<Database>.Instance.SelectedPlayerSkin);
    }

    public void LoadPlayerSkin(string skin)
    {
        // Elements 1 to 4 of the loaded assets go to the balloons, legs, head and line; element 0
        // is not used.
        Object[] sprites = Resources.LoadAll("PlayerSkins/" + skin + "/player");

        for (int i = 0; i < Service<Hub>.Instance.playerBallon.Length; i++)
        {
            Service<Hub>.Instance.playerBallon[i].sprite = sprites[1] as Sprite;
        }
        
        Service<Hub>.Instance.playerLegs.sprite = sprites[2] as Sprite;
        Service<Hub>.Instance.playerHead.sprite = sprites[3] as Sprite;
        Service<Hub>.Instance.playerLine.sprite = sprites[4] as Sprite;
    }

    public void OnPurchase(Data data)
    {
        // data must be a PlayerSkinData, or the cast throws InvalidCastException.
        PlayerSkinData newSkin = (PlayerSkinData)data;

        Service<Database>.Instance.SelectedPlayerSkin.IsEquipped = false;
        Service<Database>.Instance.SelectedPlayerSkin.Changed();

        // The previous skin drops from state 2 to 1 only if it held 2.
        if (INTRASERVICE.Owned_StoreList(Service<Database>.Instance.SelectedPlayerSkin.OwnedItem, -1) == 2)
        {
            INTRASERVICE.Owned_StoreList(Service<Database>.Instance.SelectedPlayerSkin.OwnedItem, 1);
        }

        INTRASERVICE.Owned_StoreList(newSkin.OwnedItem, 2);

        newSkin.IsBought = true;
        newSkin.IsEquipped = true;

        Service<Database>.Instance.SelectedPlayerSkin = newSkin;
        Service<Database>.Instance.SelectedPlayerSkin.Changed();

        LoadPlayerSkin(newSkin.OwnedItem.ToString());
    }
}
