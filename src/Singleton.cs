using System;

/// <summary>
/// A regular Singleton class without Unity's inherent Monobehaviour since that makes the prefab component and you
/// cant make use of the instance until its being added to a game object.
/// </summary>
public class Singleton<T> where T: new()
{
	private static T _instance;
	public static T Instance
	{
        get
        {
			// Not thread-safe: two threads reaching this check together can each create a separate
			// instance.
			if (Singleton<T>._instance == null) {
				Singleton<T>._instance = new T();
			}
			
			return Singleton<T>._instance;
		}
	}
}
