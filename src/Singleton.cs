/*
 * Generic base class that registers the first instance of each T in a static field, per scene,
 * since nothing here keeps it across loads. Later copies log an error but are not destroyed.
 * OnDestroy clears the field only when the registered instance is destroyed. Subclasses that
 * override Awake or OnDestroy must call the base method.
 */
using UnityEngine;


public class Singleton<T> : MonoBehaviour where T : Singleton<T>
{

	#region Instance
	private static T instance;

	public static T Instance => instance;
	public static bool IsInitialized => instance != null;
	#endregion


	protected virtual void Awake() {

		if (instance != null)
		{
			Debug.LogError($"[Singleton] Trying to instantiate a second instance of a singleton class");
		}
		else
		{
			instance = (T)this;
		}
	}

	protected virtual void OnDestroy() {
		if (instance == this)
		{
			instance = null;
		}
	}

}
