using UnityEngine;

/// <summary>
/// Subclass of Monobehaviour that implements the Singleton pattern.
/// </summary>
/// <typeparam name="T">The type of the derived class itself (see CRTP).</typeparam>
public class MonoBehaviourPersistentSingleton<T> : MonoBehaviour where T : MonoBehaviour {
    // Static instance of this class
    protected static T _instance;

    // Lazy initialization for the static Instance property
    public static T Instance {
        get {
            if (_instance == null) {
                // Try finding existing instance
                _instance = FindObjectOfType(typeof(T)) as T;
                // Throws if no object of type T exists in the scene, since _instance is still null
                // here.
                DontDestroyOnLoad(_instance.gameObject);
            }
            return _instance;
        }
    }

    /// <summary>
    /// The first Awake registers this object and keeps it across scene loads; any later duplicate
    /// destroys its own game object at once.
    /// </summary>
    protected virtual void Awake() {
        if (_instance == null) {
            _instance = this as T;
            DontDestroyOnLoad(gameObject);
        } else if (_instance != this) {
            DestroyImmediate(gameObject);
        }
    }

}
