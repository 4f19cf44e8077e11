/*
 * Instance finds an object of type T on first use and caches it, searching again after that object
 * is destroyed.
 */
using UnityEngine;

public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour {
	private static T instance;
	public static T Instance {
        get {
            if (instance == null) {
                instance = FindObjectOfType<T>();
            }

            return instance;
        }
    }
}
