/*
 * Lazy per-type singleton. The first read of Instance finds an existing T in the scene, or creates
 * a GameObject named after the type and adds T to it.
 */
using UnityEngine;

public class BaseSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
	protected static T m_instance = null;
	
	public static T Instance
	{
		get {
			if(m_instance == null)
			{
				m_instance = (T) FindObjectOfType(typeof(T));
				if (m_instance == null)
				{
					var go = new GameObject(typeof(T).ToString() );
					m_instance = go.AddComponent(typeof(T)) as T;
				}
			}
			return m_instance;
		}
	}
	
	public virtual void Init(){}
}
