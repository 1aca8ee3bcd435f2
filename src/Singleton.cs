using UnityEngine;

/// <summary>
/// Base of the scene's one-of-a-kind behaviours: Instance is the scene's one T, known once it wakes.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : Singleton<T>
{
    public static T Instance { get; private set; }

    protected virtual void Awake()
    {
        Instance = (T)this;
    }
}
