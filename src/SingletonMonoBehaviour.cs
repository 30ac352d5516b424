/*
 * One live instance of T per game: the first T to wake becomes Instance and gets
 * OnAwakeSingleton, a later one removes itself. Asking for Instance when none exists finds one in
 * the scene or makes a GameObject named after T to hold it.
 */
using UnityEngine;

public class SingletonMonoBehaviour<T> : MonoBehaviour where T : SingletonMonoBehaviour<T>
{
    static T _instance;

    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(T)) as T;
                if (_instance == null)
                    _instance = new GameObject(typeof(T).Name).AddComponent<T>();
            }
            return _instance;
        }
    }

    protected virtual void OnAwakeSingleton() { }
    protected virtual void OnDestroySingleton() { }

    void Awake()
    {
        if (_instance == null || _instance == this)
        {
            _instance = this as T;
            OnAwakeSingleton();
        }
        else
        {
            Destroy(this);
        }
    }

    void OnDestroy()
    {
        if (_instance == this)
        {
            OnDestroySingleton();
            _instance = null;
        }
    }
}
