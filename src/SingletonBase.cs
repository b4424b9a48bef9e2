using UnityEngine;

/// <summary>
/// Base of the game's singletons. The first use of Instance (or instance) creates a GameObject named
/// after T that survives scene loads; an instance placed in a scene registers itself when it wakes,
/// unless a live one exists already, in which case the newcomer removes itself.
/// </summary>
public class SingletonBase<T> : MonoBehaviour where T : SingletonBase<T>
{
	static T _instance;

	/// <summary>
	/// Lower-case twin of Instance: reading it also creates the singleton when needed.
	/// </summary>
	public static T instance
	{
		get { return Instance; }
	}

	public static T Instance
	{
		get
		{
			if (_instance == null)
			{
				GameObject go = new GameObject(typeof(T).Name);
				DontDestroyOnLoad(go);
				// Awake runs inside AddComponent and registers the component.
				T component = go.AddComponent<T>();
				if (_instance == null)
				{
					_instance = component;
				}
			}
			return _instance;
		}
	}

	protected virtual void Awake()
	{
		if (_instance != null && _instance != this)
		{
			Destroy(this);
			return;
		}
		_instance = (T)this;
		OnAwake();
	}

	/// <summary>
	/// Called once from Awake on the registered instance.
	/// </summary>
	protected virtual void OnAwake()
	{
	}
}
