/*
 * Gives subclass T one shared instance. The first object that runs Awake, or that Instance finds
 * in the scene, becomes the instance. Any later copy removes only its own component.
 */
using UnityEngine;

public class SingletonMonoBehaviour<T>:MonoBehaviour where T:SingletonMonoBehaviour<T>
{
	protected static T instance;
	
	public static T Instance{
		get{
			if (instance == null) {
				instance = (T)FindObjectOfType (typeof(T));
				if (instance == null) {
					Debug.LogWarning (typeof(T) + "is nothing");
				}
			}
			return instance;
		}
	}
	
	protected void Awake ()
	{
		CheckInstance ();
	}

	protected bool CheckInstance ()
	{
		if (instance == null) {
			instance = (T)this;
			return true;
		} else if (Instance == this) {
			return true;
		}
		// Destroy(this) removes only the duplicate component and leaves its GameObject in place.
		Destroy (this);
		return false;
	}
}
