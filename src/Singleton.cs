/*
 * The first awakened T becomes the static Instance, optionally survives scene loads, and alone
 * gets AwakeSingleton; any later copy removes its T component instead.
 */
using UnityEngine;

/// <summary>
/// 腳本只負責變數判斷與保留Singleton，實際使用方法自己在底下實作
/// </summary>
public abstract class Singleton<T> : MonoBehaviour where T : Singleton<T>
{
    [SerializeField] private bool dontDestroyOnLoad = false;
    private static T instance;
    public static T Instance => instance;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this as T;
            if (dontDestroyOnLoad)
            {
                DontDestroyOnLoad(gameObject);
            }
            AwakeSingleton();
        }
        else
        {
            Destroy(gameObject.GetComponent<T>());
        }
    }

    protected abstract void AwakeSingleton();
}
