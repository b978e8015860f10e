using UnityEngine;

/// <summary>
/// Drives mode 2: places the level's house and saves the next level once it is clean.
/// </summary>
public class M2_GameManager : MonoBehaviour
{
    public static M2_GameManager instance;
    public static int initLevel = 1;

    /// <summary>
    /// True while the level is played.
    /// </summary>
    public bool gaming;
    public HouseAsset houseAsset;

    void Awake()
    {
        if (!instance)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(this);
        }
        initLevel = PlayerPrefs.GetInt("M2_Level", 1);
        GameObject[] houses = houseAsset.houseAsset;
        Instantiate(houses[(initLevel - 1) % houses.Length]);
        gaming = true;
    }

    /// <summary>
    /// Called by HouseScript when all four sides are clean.
    /// </summary>
    public void HouseClean()
    {
        gaming = false;
        EventCenter.instance.ShowWinPanel();
        GameSettings.instance.escapeType = EscapeType.SucceedPanel;
        PlayerPrefs.SetInt("M2_Level", initLevel + 1);
    }
}
