/*
 * Runs a level where the player object paints every tile tagged Complete on each side of a house,
 * then moves to the next side or declares the win. Awake keeps one instance and rebuilds the
 * canvas; Start colours player and trail, shows only the first side and holds the player during a
 * one-second camera move. Update watches the Complete tiles, NextFace advances House.currentFace
 * and swaps the visible side, and InsPlayer spawns the next player. Level choice lives in
 * PlayerPrefs and the static initLevel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Assets.Scripts.Commom;

public class M1_GameManager : MonoBehaviour
{
    public GameObject[] complete;
    public GameObject gameOverConfetti;
    public GameObject player;
    private bool playerInstantiate;
    public bool gameOverCheck;
    public bool started;
    public bool faceRunning;
    public bool gameStarted;
    int gameoversoundCount = 0;
    bool gameOverSound = false;
    public bool camerPos;
    public GameObject face1, face2, face3, face4;
    Scene activeScene;
    public static string activeSceneName;
    public GameObject spawnPosition;
    public GameObject trail;
    public Toggle soundTog;
    AudioSource audioSource;
    public AudioClip faceComplete;
    public AudioClip levelComplete;
    public GameObject adControl;
    Image fill;
    Color color1, color2, color3, color4, color5;
    Color trailColor1, trailColor2, trailColor3, trailColor4, trailColor5;
    public static int initLevel = 1;//ファイルからLevelの情報を読み込む
    //ファイルから得られたLevelの背景の色情報を表すList
    public List<float> expendColorPer = new List<float>();

    public static M1_GameManager instance;//变量抽象化

    /// <summary>
    /// Escape键指令类型
    /// </summary>
    public EscapeType temp;//用于记录当前的EscapeType的类型

    /// <summary>
    /// Destroy(this) removes only the duplicate component. Without a GameSettings object the Home
    /// scene loads instead; any existing Canvas is replaced by a fresh one from Resources.
    /// </summary>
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

        if (!FindObjectOfType<GameSettings>())
            SceneManager.LoadScene("Home");

        Canvas canvas;
        if (canvas = FindObjectOfType<Canvas>())
            Destroy(canvas.gameObject);

        Instantiate(Resources.Load<Canvas>("Canvas"));
    }
    // Use this for initialization
    void Start()
    {
        Slider lvPro = FindObjectOfType<Slider>();
        // The progress slider is used only to reach its fill image, which takes the trail colour;
        // the slider itself is hidden.
        fill = lvPro.transform.Find("Fill Area").Find("Fill").GetComponent<Image>();
        lvPro.gameObject.SetActive(false);
        color1 = new Color32(197, 44, 44, 255);
        trailColor1 = new Color32(241, 67, 67, 255);
        color2 = new Color32(40, 154, 33, 255);
        trailColor2 = new Color32(81, 227, 72, 255);
        color3 = new Color32(165, 20, 166, 255);
        trailColor3 = new Color32(240, 56, 243, 255);
        color4 = new Color32(38, 195, 191, 255);
        trailColor4 = new Color32(68, 251, 246, 255);
        color5 = new Color32(224, 153, 44, 255);
        trailColor5 = new Color32(255, 155, 0, 255);
        // Integer Random.Range excludes its upper bound, so this yields 1 to 5.
        int random = Random.Range(1, 6);
        // sharedMaterial changes the material asset, so every object using it, including players
        // spawned later for other sides, takes this colour.
        if (random == 1)
        {       
            player.GetComponent<Renderer>().sharedMaterial.color = color1;
            trail.GetComponent<Renderer>().sharedMaterial.color = trailColor1;
            fill.color = trailColor1;

        }
        else if (random == 2)
        {
            player.GetComponent<Renderer>().sharedMaterial.color = color2;
            trail.GetComponent<Renderer>().sharedMaterial.color = trailColor2;
            fill.color = trailColor2;
        }
        else if (random == 3)
        {
            player.GetComponent<Renderer>().sharedMaterial.color = color3;
            trail.GetComponent<Renderer>().sharedMaterial.color = trailColor3;
            fill.color = trailColor3;
        }
        else if (random == 4)
        {
            player.GetComponent<Renderer>().sharedMaterial.color = color4;
            trail.GetComponent<Renderer>().sharedMaterial.color = trailColor4;
            fill.color = trailColor4;
        }
        else if (random == 5)
        {
            player.GetComponent<Renderer>().sharedMaterial.color = color5;
            trail.GetComponent<Renderer>().sharedMaterial.color = trailColor5;
            fill.color = trailColor5;
        }

        faceRunning = true;
        started = true;
        gameStarted = false;
        gameOverSound = false;
        instance.gameOverConfetti.SetActive(false);//紙吹雪→オフ
        // Holds gameStarted false for one second while the camera moves, then starts the player at
        // speed 15.
        StartCoroutine("CameraMovePause");
        if (!gameStarted)
        {
            //ゲームオーバーでない時
            GameObject.FindGameObjectWithTag("Player").GetComponent<Move>().speed = 0;//Playerのスピードを0に
        }

        // Shows face1 and hides whichever other sides exist; the checks expect sides filled in
        // order, face2 before face3 before face4.
        if (face2 == null && face3 == null && face4 == null)
        {
            face1.SetActive(true);
            return;
        }
        else if (face3 == null && face4 == null)
        {
            face1.SetActive(true);
            face2.SetActive(false);
            return;
        }
        else if (face4 == null)
        {
            face1.SetActive(true);
            face2.SetActive(false);
            face3.SetActive(false);
            return;
        }
        else if (face4 != null)
        {
            face1.SetActive(true);
            face2.SetActive(false);
            face3.SetActive(false);
            face4.SetActive(false);
            return;
        }
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            EscapeButton();
        }
        // NextFace clears started after changing side, which starts one InsPlayer here; the flag
        // is set back at once.
        if (started == false)
        {
            StartCoroutine("InsPlayer");
            started = true;
        }
        // Speed is forced every frame from gameStarted, so a speed set elsewhere lasts only until
        // the next frame. Between sides and after the win there is no ball to set.
        if (gameStarted == false && GameObject.FindGameObjectWithTag("Player"))//ゲームオーバー状態
        {
            GameObject.FindGameObjectWithTag("Player").GetComponent<Move>().speed = 0;//Playerのスピードを0に
            GameObject.FindGameObjectWithTag("Player").GetComponent<SwipeLogger>().speed = 0;//Playerのスピードを0に
        }
        else if (gameStarted == true && GameObject.FindGameObjectWithTag("Player"))
        {
            GameObject.FindGameObjectWithTag("Player").GetComponent<Move>().speed = 15;//Playerのスピードを15に
            GameObject.FindGameObjectWithTag("Player").GetComponent<SwipeLogger>().speed = 15;//Playerのスピードを15に
        }
        if (camerPos == true)
        {
            CameraMoveFront();
        }
        // A side is done when no object tagged Complete is left. The check repeats every frame
        // while the count is zero, so NextFace can be started several times; gameOverSound lets
        // the win start only once.
        complete = GameObject.FindGameObjectsWithTag("Complete");

        if (complete.Length == 0 && !gameOverSound)//タグ「Complete」がなくなった時
        {
            if (gameOverCheck == true)
            {
                //グームクリア
                gameOverSound = true;
                GameSettings.instance.escapeType = EscapeType.SucceedPanel;
                StartCoroutine("GameCompleted");
            }
           
            else
            {                
                faceRunning = false;
                StartCoroutine("NextFace");
            }
        }
    }
    /// <summary>
    /// Spawns a player for sides 2 to 4 only; for side 1 or any other value nothing is created.
    /// </summary>
    IEnumerator InsPlayer()
    {
        // Same two seconds as the TurnBool delay in NextFace, so the new player appears as
        // gameStarted turns true.
        yield return new WaitForSeconds(2.0f);
        int face = GameObject.FindGameObjectWithTag("House").GetComponent<House>().currentFace;//popするタイミング

        if (face == 2)
        {
            Instantiate(player, spawnPosition.transform.position, spawnPosition.transform.rotation);
        }
        else if (face == 3)
        {
            Instantiate(player, spawnPosition.transform.position, spawnPosition.transform.rotation);
        }
        else if (face == 4)
        {
            Instantiate(player, spawnPosition.transform.position, spawnPosition.transform.rotation);
        }
    }

    /// <summary>
    /// Update zeroes the player's speed once gameStarted is false. After half a second the failure
    /// sound and vibration play only if the panel is not showing yet; the player's movement scripts
    /// are disabled and the panel shown, with no ad while AndroidUtil._isAudit is set.
    /// </summary>
    IEnumerator Failure()
    {
        gameStarted = false;
        yield return new WaitForSeconds(0.5f);
        if (!EventCenter.instance.gameFailure.activeInHierarchy)
        {
            Com_Audio.AudShot.PlayOneShot(Com_Audio.AC_Failure);
            Handheld.Vibrate();
        }
        GameObject.FindGameObjectWithTag("Player").GetComponent<Move>().enabled = false;
        GameObject.FindGameObjectWithTag("Player").GetComponent<SwipeLogger>().enabled = false;
        EventCenter.instance.gameFailure.SetActive(true);
        GameSettings.instance.escapeType = EscapeType.FailurePanel;
        if (!AndroidUtil._isAudit)
        {
            AndroidUtil.showPauseAd();
        }
    }

    IEnumerator GameCompleted()
    {
        gameStarted = false;
        yield return new WaitForSeconds(0.5f);
        GameSettings.instance.escapeType = EscapeType.SucceedPanel;
        Com_Audio.Instance.SoundDuring(Com_Audio.AC_Congratulation, -1, 2f);
        Destroy(GameObject.FindGameObjectWithTag("Player"));
        EventCenter.instance.ShowWinPanel();

        // The confetti is still off on the first run, so the saved level rises at most once, and
        // only when the level won is the saved one: saved 5 with initLevel 5 stores 6, while
        // replaying level 3 stores nothing.
        if (!gameOverConfetti.activeInHierarchy)
        {
            int level = PlayerPrefs.GetInt("M1_Level", 1);

            //ランダムで選択したレベルでゲームに勝ったら、レベルをインクリメントしない
            if (level == (initLevel))
            {
                ++level;
                PlayerPrefs.SetInt("M1_Level", level);
            }
        }
        gameOverConfetti.SetActive(true);

        activeScene = SceneManager.GetActiveScene();
        // Lets SceneChoose avoid picking the same scene twice in a row.
        activeSceneName = activeScene.name;

        if (!AndroidUtil._isAudit)
        {
            AndroidUtil.showPauseAd();
        }
    }
    void TurnBool()
    {
        gameStarted = true;
    }
    IEnumerator NextFace()
    {
        // Every copy of this coroutine schedules TurnBool, which lets the next side's player move
        // two seconds from now.
        Invoke("TurnBool", 2.0f);
        yield return new WaitForSeconds(0.5f);
        // gameStarted is still true only for the first copy to arrive, so the clean sound plays
        // once per side.
        if (gameStarted == true)
        {
            Com_Audio.AudShot.PlayOneShot(Com_Audio.AC_Clean);
        }
        gameStarted = false;
        GameObject[] trail = GameObject.FindGameObjectsWithTag("Trail");
        foreach (GameObject trailDestroy in trail)
        {
            Destroy(trailDestroy);
        }
        Destroy(GameObject.FindGameObjectWithTag("Player"));

        int facesCount = GameObject.FindGameObjectWithTag("House").GetComponent<House>().faces;//面数
        int currFaceCount = GameObject.FindGameObjectWithTag("House").GetComponent<House>().currentFace;//当前所在的面

        // On the last side gameOverCheck is set, so the next Update with no Complete tiles starts
        // GameCompleted instead of another NextFace.
        if (facesCount == currFaceCount)//面数と現在いる面が同じ時
        {
            gameOverCheck = true;
        }
        else//面数と現在いる面が異なる時
        {
            // Update clears faceRunning before each start; the first copy to get here sets it true
            // after switching side, so copies reaching this point in later frames leave
            // currentFace unchanged.
            if (faceRunning == false)
            {
                GameObject.FindGameObjectWithTag("House").GetComponent<House>().currentFace = ++currFaceCount;
            }
            gameOverCheck = false;
            if (currFaceCount == 2 && faceRunning == false)//他の面に移動した時
            {
                faceRunning = true;
                // Clearing started makes Update spawn the new side's player; LockingSystem sets
                // House.locked.
                started = false;
                LockingSystem();
                if (face3 == null && face4 == null)
                {
                    face1.SetActive(false);
                    face2.SetActive(true);
                    yield break;
                }
                else if (face4 == null)
                {
                    face1.SetActive(false);
                    face2.SetActive(true);
                    face3.SetActive(false);
                    yield break;
                }
                else if (face4 != null)
                {
                    face1.SetActive(false);
                    face2.SetActive(true);
                    face3.SetActive(false);
                    face4.SetActive(false);
                    yield break;
                }
            }
            else if (currFaceCount == 3 && faceRunning == false)
            {
                faceRunning = true;
                started = false;
                LockingSystem();
                if (face4 == null)
                {
                    face1.SetActive(false);
                    face2.SetActive(false);
                    face3.SetActive(true);

                }
                else if (face4 != null)
                {
                    face1.SetActive(false);
                    face2.SetActive(false);
                    face3.SetActive(true);
                    face4.SetActive(false);
                }
            }
            else if (currFaceCount == 4 && faceRunning == false)
            {
                faceRunning = true;
                started = false;
                LockingSystem();
                if (face4 != null)
                {
                    face1.SetActive(false);
                    face2.SetActive(false);
                    face3.SetActive(false);
                    face4.SetActive(true);
                }
            }
            else if (currFaceCount > 4)
            {
                //強制ゲーム終了
                gameOverCheck = true;
            }
        }
    }
    /// <summary>
    /// 开始游戏时调用的函数，根据玩家选择的Level，选择Sence
    /// </summary>
    public static void SceneChoose()
    {
        //从存储于文件中的PlayerPrefs中获取Level，若获取不到，则初始化
        int level = PlayerPrefs.GetInt("M1_Level", 1);
        string nextScene;

        //初始化玩家所选的Level

        initLevel = level;

        // Levels 1 to 17 load their own scene; from 18 on, a random scene 1 to 17 loads, retried
        // until it differs from the last won one. Example: saved level 20 may load Level 5 while
        // initLevel stays 20, so winning still stores 21.
        if (level < 18)
        {
            nextScene = "Level " + level;
            SceneManager.LoadScene(nextScene);
            return;
        }

        int random = Random.Range(1, 18);

        nextScene = "Level " + random;

        if (activeSceneName == nextScene)
        {
            SceneChoose();
            return;
        }

        SceneManager.LoadScene(nextScene);
    }

    /// <summary>
    /// プレーヤーが選択したレベルに行く時呼ばれる関数。選択されたレベルに移動する
    /// </summary>
    public void SelectLevel(int level)
    {
        // Same choice as SceneChoose for a picked level; GameCompleted advances only if this level
        // equals the saved one.
        initLevel = level;
        string nextScene;
        if (level < 18)
        {
            nextScene = "Level " + level;
            SceneManager.LoadScene(nextScene);
            return;
        }

        int random = Random.Range(1, 18);

        nextScene = "Level " + random;

        if (activeSceneName == nextScene)
        {
            SelectLevel(level);
            return;
        }

        SceneManager.LoadScene(nextScene);
    }

    public void LockingSystem()//3Dオブジェクトが回転しないように設定
    {
        GameObject.FindGameObjectWithTag("House").GetComponent<House>().locked = true;
    }
    public void CameraMoveFront()
    {
        Vector3 cameraPosDest = new Vector3(0, 15, 0);
        Vector3 cameraPos = GameObject.FindGameObjectWithTag("MainCamera").transform.position;
        // Closes 4 * deltaTime of the remaining gap each frame, about a fifteenth at 60 frames per
        // second, so the camera eases toward (0, 15, 0).
        GameObject.FindGameObjectWithTag("MainCamera").transform.position = Vector3.Lerp(cameraPos, cameraPosDest, 4 * Time.deltaTime);
    }
    IEnumerator CameraMovePause()
    {
        camerPos = true;
        yield return new WaitForSeconds(1.0f);
        camerPos = false;
        gameStarted = true;
        GameObject.FindGameObjectWithTag("Player").GetComponent<Move>().speed = 15;
    }

    void EscapeButton()
    {
        // Escape does the back action of the current screen as recorded in escapeType; other types
        // do nothing.
        switch (GameSettings.instance.escapeType)
        {
            case EscapeType.Gaming:
                //メイン画面のProcessにより、Escapeを使用
                EventCenter.isShowMain = true;
                EventCenter.instance.ReGame();
                break;
            case EscapeType.Setup:
                EventCenter.instance.SettingsPanelBack();
                break;
            case EscapeType.LevelSelect:
                EventCenter.instance.LevelPanelBack();
                break;
            case EscapeType.SucceedPanel:
                EventCenter.instance.Next();
                break;
            case EscapeType.FailurePanel:
                EventCenter.instance.ReGame();
                break;
            default:
                break;
        }
    }
}
