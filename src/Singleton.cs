using System.Linq;
using UnityEngine;

/// <summary>
/// A scene component reached through Instance: the scene's T is found on first use (T's own
/// constructor may be private), and found again once that one is destroyed.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : class
{
    private static T s_instance;

    public static T Instance
    {
        get
        {
            if (s_instance as Object == null)
            {
                s_instance = FindObjectsOfType<MonoBehaviour>().OfType<T>().FirstOrDefault();
            }
            return s_instance;
        }
    }
}
