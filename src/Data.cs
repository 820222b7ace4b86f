using System;

/// <summary>
/// Base of the catalogue items: an Id, and the listeners told when the item changes.
/// </summary>
[Serializable]
public class Data
{
	public string Id;

	[NonSerialized]
	public Action<Data> OnChanged;

	public void Changed()
	{
		if(OnChanged != null)
			OnChanged(this);
	}

	public override string ToString()
	{
		return string.Format("Id: {0}, ", Id);
	}
}
