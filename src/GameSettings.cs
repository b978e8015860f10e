using UnityEngine;

/// <summary>
/// Settings kept across scenes; holds what the back key currently means.
/// </summary>
public class GameSettings : MonoBehaviour
{
    public static GameSettings instance;

    public EscapeType escapeType = EscapeType.Home;

    /// <summary>
    /// Singleton: the copy that comes with Home loaded again removes itself.
    /// </summary>
    void Awake()
    {
        if (!instance)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }
}
