/*
 * Full-screen input blocker reached through the static Lock and Unlock methods. Lock shows the
 * blocker and restarts the unlock timer, so Lock(0.8) at 0 s and again at 0.5 s unlocks at 1.3 s.
 * A newer instance hides the older one on Awake and takes over the static reference.
 */
using UnityEngine;
using Renvarix;

public class LockContainer : MonoBehaviour
{
	private static GameObject LockObject;
	
	private static string TAG = "LockContainer";

	void Awake()
	{
		NGUITools.SetActive(gameObject, false);
		
		if(LockObject)
		{
			Unlock();
		}
		
		LockObject = gameObject;
	}
	
	void Start()
	{
		//Ajusta area clicavel da janela de lock.
		BoxCollider col = gameObject.GetComponent<Collider>() as BoxCollider;		
		// The collider covers the whole screen, so no click reaches anything behind it while it is
		// active.
		col.size = new Vector3(GameRoot.ScreenWidth, GameRoot.ScreenHeight, 0.1f);
		GLog.d(TAG, "Start - lock container size: " + col.size);
	}
	
	public static void Lock(float delay)
	{
		LockObject.GetComponent<LockContainer>()._Lock(delay);
	}
	
	private void _Lock(float delay)
	{
		NGUITools.SetActive(gameObject, true);
		CancelInvoke("_Unlock");
		Invoke("_Unlock", delay);
	}
	
	public static void Unlock()
	{
		LockObject.GetComponent<LockContainer>()._Unlock();
	}
	
	private void _Unlock()
	{
		NGUITools.SetActive(gameObject, false);
		CancelInvoke("_Unlock");
	}
}
