/*
 * Lazily creates one T with its parameterless constructor on first Instance access, then calls its
 * Init once.
 */
using System;

public abstract class Singleton<T> : IDisposable, IInit
        where T : new()
{
	private static T instance;

	public static T Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new T();
				(instance as IInit).Init();
			}

			return instance;
		}
	}

	public virtual void Init()
	{

	}

	public virtual void Dispose()
	{

	}
}
