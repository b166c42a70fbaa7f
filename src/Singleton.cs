/*
 * Gives each MonoBehaviour type T one shared instance. When none is cached, GetInstance looks for
 * existing T components, keeps the first, renames it and destroys the other objects, or creates a
 * new GameObject holding T when there are none. Unless T implements IDestroyable, the instance
 * survives scene loads. Awake destroys extra copies, then sends InitOnAwake to the instance.
 */
using UnityEngine;

/// <summary>
/// Inherit from this base class to create a singleton.
/// e.g. public class MyClassName : Singleton<MyClassName> {}
/// The same pattern as SingletonShop, over MonoBehaviour.
/// </summary>
public abstract class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	protected static T _instance;

	private static object _lock = new object();
	private static bool applicationIsQuitting = false;

	/// <summary>
	/// Access singleton instance through this propriety.
	/// </summary>
	public static T Instance
	{
		get { return GetInstance(); }
	}

	public static T GetInstance()
	{
		// After OnApplicationQuit, every call returns null instead of finding or creating an
		// instance.
		if ( applicationIsQuitting ) { return null; }

		lock(_lock)
		{
			if (_instance == null)
			{
				var objs = FindObjectsOfType(typeof(T)) as T[];

				if (objs.Length > 1)
				{
					_instance = objs[0];
					_instance.gameObject.name = typeof(T) + "(self singleton)";
					for (int i = 1; i < objs.Length; i++)
					{
						Destroy( objs[i].gameObject );
					}
				}
				if (objs.Length == 1)
				{
					_instance = objs[0];
					_instance.gameObject.name = typeof(T) + "(self singleton)";
				}
				if (objs.Length == 0)
				{
					CreateSingleton();
				}

				// Types implementing IDestroyable stay tied to their scene.
				if ( !typeof(IDestroyable).IsAssignableFrom(typeof(T)) )
				{
					DontDestroyOnLoad(_instance.gameObject);
				}
			}
		}
		return _instance;
	}

	private static void CreateSingleton ()
	{
		var singletonObject = new GameObject();
		_instance = singletonObject.AddComponent<T>();
		singletonObject.name = typeof(T) + "(singleton)";
	}

	private void Awake()
	{
		if (FindObjectsOfType(typeof(T)).Length > 1 && _instance != this)
		{
			Destroy(gameObject);
		}

		// The message goes to the instance, which need not be this object. A T without an
		// InitOnAwake method raises no error.
		GetInstance().SendMessage("InitOnAwake", SendMessageOptions.DontRequireReceiver);
	}

	private void OnApplicationQuit()
	{
		applicationIsQuitting = true;
	}
}
