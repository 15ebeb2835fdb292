/*
 * Base for scene singletons. inst finds or creates the single T, while inst_noneCreate only
 * searches and may return null. Awake keeps the first registered instance and destroys any later
 * duplicate together with its whole GameObject.
 */
using UnityEngine;

public abstract class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
{
    /// <summary>
    /// Static in a generic class, so each T gets its own field.
    /// </summary>
    protected static T _instance = null;

    public static T inst
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(T)) as T;

                if (_instance == null)
                {
                    // When none exists in the scene, a new GameObject named after the type is made
                    // to hold it.
                    _instance = new GameObject (typeof(T).Name).AddComponent<T>(); 
                }
            }

            return _instance;
        }
    }

    public static T inst_noneCreate
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(T)) as T;
            }

            return _instance;
        }
    }

    void Awake()
    {
        if (_instance == null)
        {
            _instance = this as T;
        }
        else if (_instance != (this as T))
        {
            DestroyImmediate(gameObject);
            return;
        }
    }
}
