using UnityEngine;

/// <summary>
/// Base of the scene's single services: Instance finds the scene's object of type T, and finds it again
/// once that object is destroyed.
/// </summary>
public class Service<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T instance;

	public static T Instance
	{
		get
		{
			if(instance == null)
			{
				instance = FindObjectOfType<T>();
			}
			return instance;
		}
	}
}
