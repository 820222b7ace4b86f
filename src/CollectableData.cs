/*
 * Holds the shop fields of a collectable item and loads its icon from Resources the first time it
 * is read, then caches it. Subclasses can supply balloon sprites and bought or equipped checks
 * through the virtual hooks.
 */
using UnityEngine;
using System;

[Serializable]
public class CollectableData : Data   
{
    [NonSerialized]
    protected Sprite icon;
    public string IconResource;

    public string Name;

    public string Description;
    public string SelectedMessage;
    public int Cost;
    public int Life;

    public bool IsBought;
    public bool IsEquipped;
    public bool IsSelectable;
    protected Sprite[] balloonSprites;

    public Sprite Icon
    {
        get 
        {
            if(icon != null)
                return icon;

            // Loads from "Icons/" plus IconResource. If nothing is found, Resources.Load returns
            // null, so the next read tries the load again.
            icon = getIcon();

            return icon; 
        }
    }

    public Sprite[] BalloonSprites
    {
        get
        {
            // The base LoadSprites does nothing, so balloonSprites stays null and each read calls
            // it again unless a subclass fills the array.
            if(balloonSprites == null)
                LoadSprites();

            return balloonSprites;
        }
    }

    protected virtual void LoadSprites()
    {

    }

    public virtual void CheckBoughtAndEquipped()
    {
        
    }

    public override string ToString()
    {
        return base.ToString() + string.Format(
            "IconResource: {0}, Name: {1}, Description: {2}, SelectedMessage: {3}, Cost: {4}, Life: {5}, IsBought: {6}, IsEquipped: {7}, IsSelectable: {8}",
            IconResource, Name, Description, SelectedMessage, Cost, Life, IsBought, IsEquipped, IsSelectable);
    }

    protected virtual Sprite getIcon()
    {
        return Resources.Load<Sprite>("Icons/" + IconResource);
    }
}
