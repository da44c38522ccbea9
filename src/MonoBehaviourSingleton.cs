using UnityEngine;

/// <summary>
/// Subclass of Monobehaviour that implements the Singleton pattern.
/// </summary>
/// <typeparam name="T">The type of the derived class itself (see CRTP).</typeparam>
public class MonoBehaviourSingleton<T> : MonoBehaviour where T : MonoBehaviour {
    // Private static instance of this class
    private static T _instance;

    // Lazy initialization for the static Instance property
    public static T Instance {
        get {
            // Returns null when no object of type T exists; callers must check, and a later lookup
            // retries the scene search.
            if (_instance == null) {
                // Try finding existing instance
                _instance = FindObjectOfType(typeof(T)) as T;

                return _instance;
            } else
                return _instance;
        }
    }

}
