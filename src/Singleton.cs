using UnityEngine;

/// <summary>
/// Lazy singleton base for MonoBehaviours: Instance looks for an existing component of type T in
/// the scene, or creates a GameObject named "(singleton) " plus the type name and adds T to it. The
/// result is cached in static fields, of which each closed type T has its own copy.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{

    private static T _instance;


    private static object _lock = new object();

    private static bool applicationIsQuitting = false;

    void Awake()
    {
    }


    public static T Instance
    {
        get
        {
            lock (_lock)
            {
                // The lookup runs only while the cache is null, which Unity's null check also
                // reports once the cached object has been destroyed.
                if (_instance == null)
                {

                    _instance = (T)FindObjectOfType(typeof(T));

                    // When several instances exist, the first one found is cached and returned,
                    // and no new object is created.
                    if (FindObjectsOfType(typeof(T)).Length > 1)
                    {
                        return _instance;
                    }

                    if (_instance == null)
                    {
                        GameObject singleton = new GameObject();
                        _instance = singleton.AddComponent<T>();
                        singleton.name = "(singleton) " + typeof(T).ToString();
                    }
                    else
                    {
                        Debug.Log("[Singleton] Using instance already created: " +
                            _instance.gameObject.name);
                    }
                }

                return _instance;
            }
        }
    }

    public void OnDestroy()
    {
        applicationIsQuitting = true;
    }
}
