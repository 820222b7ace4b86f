using System;

/// <summary>
/// The UI scene on show; setting it tells OnChanged.
/// </summary>
public class UIScene : Service<UIScene>
{
	public Action<UIScenes> OnChanged;

	private UIScenes scene;

	public UIScenes Scene
	{
		get { return scene; }
		set
		{
			scene = value;
			if(OnChanged != null)
				OnChanged(scene);
		}
	}
}
