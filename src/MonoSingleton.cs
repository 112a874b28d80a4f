/*
 * Keeps one scene component of type T reachable through Instance, finding or creating it on first
 * access; a newer Awake destroys the older instance's GameObject and takes over.
 */
using System;
using UnityEngine;

public abstract class MonoSingleton<T> : MonoBehaviour
            where T : MonoSingleton<T>
{
	protected static T _instance;

	protected virtual void Awake()
	{
		if (Instance != null && Instance != this)
		{
			// The newest object wins: the previous holder's whole GameObject is destroyed, not
			// just its component.
			Destroy(Instance.gameObject);
			Instance = null;
		}

		Instance = this as T;

		Initialize();

		Instance.name = typeof(T).ToString();
	}

	protected void Start()
	{
		OnStart();
	}

	protected virtual void OnStart()
	{

	}

	protected virtual void Initialize()
	{
		DontDestroyOnLoad(this.gameObject);
	}

	public static T Instance
	{
		get
		{
			if (MonoSingleton<T>._instance == null)
			{
				// slow
				// https://docs.unity3d.com/ScriptReference/Object.FindObjectOfType.html
				MonoSingleton<T>._instance = (T) FindObjectOfType(typeof(T));

				if (MonoSingleton<T>._instance == null)
					MonoSingleton<T>._instance = new GameObject().AddComponent<T>();
			}

			return MonoSingleton<T>._instance;
		}

		protected set
		{
			MonoSingleton<T>._instance = value;
		}
	}


	public void OnDestroy()
	{
		Dispose();
		// Only the current holder clears the static field, so destroying an old duplicate leaves
		// the live instance set.
		if (MonoSingleton<T>._instance == this)
			MonoSingleton<T>._instance = null;
	}

	public static bool HasInstance
	{
		get
		{
			return MonoSingleton<T>._instance != null;
		}
	}

	public virtual void Dispose()
	{
	}
}
