/*
 * Generic base that finds the single T in the scene on first access, caches it, and removes any
 * other component of that type on Awake.
 */
using UnityEngine;

public class SingletonMonoBehaviour<T> : MonoBehaviour
	where T : MonoBehaviour{

	private static T instance;

	public static T Instance{
		get{
			if(instance == null){
				// Logs and returns null when no T exists, and the callers in these files test the
				// result before use.
				instance = (T)FindObjectOfType(typeof(T));
				if(instance == null){
					Debug.LogError(typeof(T) + "is nothing");
				}
			}
			return instance;
		}
	}
	
	protected virtual void Awake() {
		Debug.Log("iiininonoino");
		OnAwakeMustDo();
	}

	protected virtual void OnAwakeMustDo(){
		if(this != Instance){
			// Removes only this component, not its GameObject.
			Destroy(this);
			return;
		}
	}
	
}
