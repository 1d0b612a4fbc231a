/*
 * Lazily builds one shared T through Activator on the first Instance read and returns that same
 * object on every later read.
 */
using UnityEngine;

public abstract class BaseSingleton<T> where T : class{

	private static T _instance;
	
	public static T Instance
	{
		get{
			if(_instance==null)
			{
				_instance = System.Activator.CreateInstance(typeof(T)) as T;
			}
			return _instance;
		}
	}
}
