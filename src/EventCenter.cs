using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The level's UI on the Canvas: its panels and what its buttons and the back key do.
/// </summary>
public class EventCenter : MonoBehaviour
{
    public static EventCenter instance;

    /// <summary>
    /// Set when ReGame should leave for Home instead of playing the level again.
    /// </summary>
    public static bool isShowMain;

    public GameObject gameFailure;
    public GameObject gameSucceed;
    public GameObject settingsPanel;
    public GameObject levelPanel;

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
    }

    void Start()
    {
        GameSettings.instance.escapeType = EscapeType.Gaming;
    }

    public void ShowWinPanel()
    {
        gameSucceed.SetActive(true);
    }

    public void Next()
    {
        M1_GameManager.SceneChoose();
    }

    public void ReGame()
    {
        if (isShowMain)
        {
            isShowMain = false;
            SceneManager.LoadScene("Home");
            return;
        }
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    public void SettingsPanelBack()
    {
        settingsPanel.SetActive(false);
        GameSettings.instance.escapeType = EscapeType.Gaming;
    }

    public void LevelPanelBack()
    {
        levelPanel.SetActive(false);
        GameSettings.instance.escapeType = EscapeType.Gaming;
    }
}
