using System;
using UnityEngine;

public class PlayerSkinData : CollectableData
{
	protected Sprite sprite;

	public OWN.SKIN OwnedItem;

	public override void CheckBoughtAndEquipped()
	{
		// The owned count reads 0 when not bought, at least 1 when bought and at least 2 when also
		// equipped, so both flags come from the same query.
		IsBought = INTRASERVICE.Owned_StoreList(OwnedItem,-1 ) > 0;
		IsEquipped = INTRASERVICE.Owned_StoreList(OwnedItem,-1 ) > 1;
		this.Changed();
	}
	
	protected override void LoadSprites()
	{
		UnityEngine.Object[] sprites = Resources.LoadAll("PlayerSkins/" + OwnedItem.ToString() + "/player");
		
		balloonSprites = new Sprite[Math.Max(sprites.Length - 1, 0)];
		
		// Index 0 of the loaded assets is the sheet's texture, so it is skipped and each sprite
		// shifts down one slot.
		for(int i = 1; i < sprites.Length; i++)
		{
			balloonSprites[i - 1] = sprites[i] as Sprite;
		}
	}
	
	public override string ToString ()
	{
		return base.ToString () + string.Format ("OwnedItem : {0}", OwnedItem);
	}
	
	#region implemented abstract members of CollectableData
	protected override Sprite getIcon ()
	{
		return sprite;
	}
	#endregion
}
