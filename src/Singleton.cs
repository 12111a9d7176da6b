using UnityEngine;

/// <summary>
/// The scene's one T. Without one, a new object is made to carry it, and after it is destroyed the
/// next call finds or makes another.
/// </summary>
public static class Singleton<T> where T : MonoBehaviour, new()
{
    static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
                instance = Object.FindObjectOfType<T>();
            if (instance == null)
                instance = new GameObject(typeof(T).Name).AddComponent<T>();
            return instance;
        }
    }
}
