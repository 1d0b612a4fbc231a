/*
 * Keeps a scene-surviving pool of coin effect objects and sprays them in timed batches under a
 * given transform. The instance property finds or creates the single manager. createCoinObject
 * fills the pool over several frames, and Play or Play2 first call Stop, which ends the previous
 * spray and returns every active coin to the pool. A coin moves from pool to activeObjects in
 * getObject and back in pullObject.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EffectCoinManager : MonoBehaviour
{
	private static EffectCoinManager s_Instance = null;
	
	/// <summary>
	/// Looks up an existing manager first and creates a new GameObject with the component only when
	/// none is found.
	/// </summary>
	public static EffectCoinManager instance
	{
		get
		{
			if (s_Instance == null)
			{
				s_Instance = FindObjectOfType(typeof (EffectCoinManager)) as EffectCoinManager;
			}
			
			if (s_Instance == null)
			{
				var obj = new GameObject("EffectCoinManager");
				s_Instance = obj.AddComponent(typeof (EffectCoinManager)) as EffectCoinManager;
			}
			
			return s_Instance;
		}
	}
	
	void Start()
	{
		DontDestroyOnLoad (this);
	}
	
	private IEnumerator playCoroutine = null; 
	
	/// <summary>
	/// Idle coins, taken from the front by getObject.
	/// </summary>
	private List<GameObject> pool = new List<GameObject>();
	private List<GameObject> activeObjects = new List<GameObject>();
	
	//코인 오브젝트를 미리 생성해서 오브젝트풀에 공급.
	public IEnumerator createCoinObject()
	{
		// Tops the pool up to 100 coins, creating one per frame, and skips indices already covered
		// by pooled coins.
		for (int i = 0; i < 100; i++)
		{
			if (i >= pool.Count)
			{
				GameObject go = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Effect/effectCoin"));
				go.name = "effect_coin_" + i;
				go.transform.parent = this.transform;
				go.transform.localScale = new Vector3(1, 1, 1);

				//생성후 비활성화.
				pullObject(go);

				yield return new WaitForEndOfFrame();
			}
		}
	}

	//오브젝트풀에서 코인 하나를 꺼낸다.
	//오브젝트풀이 비어있으면 null을 리턴시킨다.
	private GameObject getObject()
	{
		if (pool.Count > 0)
		{
			GameObject go = pool[0];
			pool.RemoveAt(0);
			activeObjects.Add(go);
			return go;
		}

		return null;
	}
	
	//코인을 다시 오브젝트풀로 돌려보낸다. 
	public void pullObject(GameObject go)
	{
		// Reparents the coin back under the manager and deactivates it so it stops showing where
		// it was sprayed.
		activeObjects.Remove(go);
		go.transform.parent = this.transform;
		go.SetActive(false);
		pool.Add(go);
	}

	//코인을 뿌리는 위치, 
	public void Play(Transform t, int depth, int count = 15, int repeatCount = 5, float repeatTime = 0.1f)
	{
		// Stop runs first, so a new spray never overlaps the previous one and pooled coins are
		// reused.
		Stop ();
		playCoroutine = delayPlay (t, depth, count, repeatCount, repeatTime);
		StartCoroutine (playCoroutine);
	}

	public void Stop()
	{
		if (playCoroutine != null) {
			StopCoroutine (playCoroutine);
		}

		while (activeObjects.Count > 0) {
			pullObject(activeObjects[0]);
		}
	}

	/// <summary>
	/// Emits count batches of repeatCount coins with repeatTime between batches. The defaults give
	/// 15 × 5 = 75 coins over about 1.5 s, limited by the pool size.
	/// </summary>
	private IEnumerator delayPlay(Transform t, int depth, int count, int repeatCount, float repeatTime)
	{
		for (int i = 0; i < count; i++) {
			for(int j=0; j<repeatCount; j++)
			{
				GameObject go = instance.getObject();
				if (go != null) {
					go.transform.parent = t;
					go.SetActive(true);
					// SendMessage hands the depth to a receiver named play on the coin.
					go.SendMessage ("play", depth);
				}
			}

			yield return new WaitForSeconds(repeatTime);
		}
	}

	public void Play2(Transform t, int depth, int count = 15, int repeatCount = 5, float repeatTime = 0.1f)
	{
		Stop ();
		playCoroutine = delayPlay2 (t, depth, count, repeatCount, repeatTime);
		StartCoroutine (playCoroutine);
	}
	
	/// <summary>
	/// Same batching as delayPlay, but coins receive the play2 message instead.
	/// </summary>
	private IEnumerator delayPlay2(Transform t, int depth, int count, int repeatCount, float repeatTime)
	{
		for (int i = 0; i < count; i++) {
			for(int j=0; j<repeatCount; j++)
			{
				GameObject go = instance.getObject();
				if (go != null) {
					go.transform.parent = t;
					go.SetActive(true);
					go.SendMessage ("play2", depth);
				}
			}
			
			yield return new WaitForSeconds(repeatTime);
		}
	}

}
