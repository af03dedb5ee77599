using UnityEngine;

/// <summary>
/// Gives a scene script a static Instance: the live T in the scene, found again after a scene change.
/// </summary>
public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
    static T instance;

    public static T Instance
    {
        get
        {
            // An object of an unloaded scene compares equal to null, so the new scene's T is found.
            if (instance == null)
            {
                instance = FindObjectOfType<T>();
            }
            return instance;
        }
    }
}
