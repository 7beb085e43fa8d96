/*
 * Drives the main menu and the setup of each round. Awake publishes the single instance and loads
 * config tables through InitData. Start loads the PlayerData asset, restores the saved level,
 * builds the full-screen FairyGUI main panel and wires its buttons, then spawns the arena scene
 * and the player top. Entering a game rebuilds the player, zeroes the kill count, spawns enemies
 * and plays a transition that shrinks the panel away before the camera moves; the two back-home
 * methods undo that. The static window fields and fire_enemy_number are shared with the other
 * windows, which reach this object through GetInstance.
 */
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using FairyGUI;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// 游戏主界面
/// </summary>
public class GameMainUI : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so GetInstance returns null until a GameMainUI has woken.
    /// </summary>
    private static GameMainUI instance;
    public GameObject player;
    //组件
    public static GComponent gcom_main_ui;
    /// <summary>
    /// SuccessUI reads this field to hide the battle window when a win is shown.
    /// </summary>
    public static BattleUI gcom_battleui;
    public static FailedUI gcom_failedui;
    /// <summary>
    /// OnSelectTuoLuo and OnSet create these windows on the first press and keep them, so each
    /// window object is built once and reused.
    /// </summary>
    public static SelectUI gcom_selectui;
    public static SetUI gcom_setui;
    public static SuccessUI gcom_successui;
    private GButton btn_set;
    private GButton btn_select;
    public GButton btn_game;
    private GTextField txt_name;
    private GTextField txt_level;
    private GTextField txt_gold;
    private GTextField txt_reward;
    public Transition t_main_game;
    //敌人数据
    public List<GameObject> enemy_list;
    /// <summary>
    /// Count of enemies spawned by the last OnGameReset.
    /// </summary>
    public int enemy_total_number;
    /// <summary>
    /// Kills in the current round. OnEnterGame resets it to 0, and SuccessUI pays gold and trophies
    /// from it.
    /// </summary>
    public int fire_enemy_number;
    //数据管理
    public PlayerData playerDatas;
    //场景
    public GameObject play_scene;
    //AR开关
    public GameObject Btn_AR;
    //获取实例
    public static GameMainUI GetInstance()
    {
        return instance;
    }

    private void Awake()
    {
        instance = this;
        // Fills the config lists used by OnPlayer, OnGameReset and the windows
        // (cfg_tuoluobase_list, cfg_nameBase_list, cfg_scenebase_list) before any Start runs.
        InitData.OnInitData();
    }
    //判断是否展示ar
    public void OnARGame(bool isShow)
    {
        Btn_AR.SetActive(isShow);
    }
    //进入AR
    public void OnEnterAR()
    {
        // Hides the menu before switching; LoadScene without a mode replaces the loaded scene.
        gcom_main_ui.visible = false;
        SceneManager.LoadScene("ARCamera");
    }

    private void Start()
    {
        playerDatas = Resources.Load<PlayerData>("PlayerData");
        // A saved level overrides the value in the asset; with no saved key, the asset's own value
        // is kept.
        if (PlayerPrefs.HasKey(DataInfos.Player_level))
        {
            playerDatas.player_level = PlayerPrefs.GetInt(DataInfos.Player_level);
        }
        Debug.Log("name:" + playerDatas.name);
        // Scales the UI against a 1080×1920 design size; every window repeats this call.
        GRoot.inst.SetContentScaleFactor(1080, 1920, UIContentScaler.ScreenMatchMode.MatchWidthOrHeight);
        UIPackage.AddPackage("UI/TuoLuo");
        // Must run before any TipBoxUI is created, so that CreateObject returns a TipBoxUI and the
        // cast in OnSendTips holds.
        UIObjectFactory.SetPackageItemExtension("ui://TuoLuo/TipBoxUI", typeof(TipBoxUI));
        gcom_main_ui = UIPackage.CreateObject("TuoLuo", "MainUI").asCom;
        GRoot.inst.AddChild(gcom_main_ui);
        gcom_main_ui.MakeFullScreen();
        gcom_main_ui.AddRelation(GRoot.inst, RelationType.Size);
        // Base layer; popup windows and tips use sortingOrder 1 so they draw above it.
        gcom_main_ui.sortingOrder = 0;


        t_main_game = gcom_main_ui.GetTransition("t_game");
        btn_game = gcom_main_ui.GetChild("btn_game").asButton;
        btn_set = gcom_main_ui.GetChild("btn_set").asButton;
        btn_select = gcom_main_ui.GetChild("btn_select").asButton;
        txt_name = gcom_main_ui.GetChild("txt_name").asTextField;
        txt_level = gcom_main_ui.GetChild("txt_level").asTextField;
        txt_gold = gcom_main_ui.GetChild("txt_gold").asTextField;
        txt_reward = gcom_main_ui.GetChild("txt_reward").asTextField;

        btn_game.onClick.Add(OnEnterGame);
        btn_select.onClick.Add(OnSelectTuoLuo);
        btn_set.onClick.Add(OnSet);
        if (instance == null)
        {
            DontDestroyOnLoad(gameObject);
        }
        gcom_main_ui.visible = true;
        // OnPlayer relies on playerDatas and gcom_main_ui, which are set above, so these calls
        // must stay last.
        OnRefreshData();
        OnScene();
        OnPlayer();
    }
    /// <summary>
    /// 刷新信息
    /// </summary>
    public void OnRefreshData()
    {
        // Totals are read straight from PlayerPrefs, so purchases made in other windows appear
        // once this is called.
        txt_gold.text = MoneyDataChange.OnGetTotalGold().ToString();
        txt_reward.text = MoneyDataChange.OnGetTotalReward().ToString();
        txt_level.text = playerDatas.player_level.ToString();
        txt_name.text = PlayerPrefs.GetString(DataInfos.Player_Name);
    }
    /// <summary>
    /// 屏幕提示
    /// </summary>
    /// <param name="msg"></param>
    public void OnSendTips(string msg)
    {
        // The box centers itself and disposes after its own transition, so nothing here keeps or
        // removes it.
        TipBoxUI tipBoxUI = (TipBoxUI)UIPackage.CreateObject("TuoLuo", "TipBoxUI");
        tipBoxUI.sortingOrder = 1;
        GRoot.inst.AddChild(tipBoxUI);
        tipBoxUI.GetChild("title").text = msg;
    }
    /// <summary>
    /// 进入游戏
    /// </summary>
    public void OnEnterGame()
    {
        OnARGame(false);
        // If the displayed name differs from the saved one, it is saved first so that OnPlayer
        // writes it onto the head bar.
        if (txt_name.text != PlayerPrefs.GetString(DataInfos.Player_Name))
        {
            PlayerPrefs.SetString(DataInfos.Player_Name, txt_name.text);
        }
        // Rebuilds the player so that a top chosen in SelectUI is used this round.
        OnPlayer();
        fire_enemy_number = 0;
        btn_game.visible = false;
        // The t_game transition plays first, then the panel scales from 1 to 0 over 0.3 s, then it
        // is hidden and the camera moves to the game view. OnGameReset below does not wait for
        // this, so enemies spawn while the animation runs.
        t_main_game.Play(delegate ()
        {
            GTween.To(Vector2.one, Vector2.zero, 0.3f).OnUpdate((tweener) =>
            {
                gcom_main_ui.scale = new Vector2(tweener.value.vec2.x, tweener.value.vec2.y);
            }).OnComplete(() =>
            {
                gcom_main_ui.visible = false;
                Debug.Log("开始游戏==");
                CameraManage.GetInstance().OnMoveActionToGame();
                txt_name.text = PlayerPrefs.GetString(DataInfos.Player_Name);
            });
        });
        OnGameReset();
    }
    /// <summary>
    /// 选择陀螺界面
    /// </summary>
    public void OnSelectTuoLuo()
    {
        if (gcom_selectui == null)
        {
            gcom_selectui = new SelectUI();
        }
        gcom_selectui.Show();
        OnARGame(false);
    }
    /// <summary>
    /// 设置界面
    /// </summary>
    public void OnSet()
    {
        if (gcom_setui == null)
        {
            gcom_setui = new SetUI();
        }
        gcom_setui.Show();
        OnARGame(false);
    }
    /// <summary>
    /// 游戏界面刷新
    /// </summary>
    public void OnGameReset()
    {
        //摧毁未发射的陀螺
        if (enemy_list != null)
        {
            for (int i = 0; i < enemy_list.Count; i++)
            {
                Destroy(enemy_list[i]);
            }
            enemy_list.Clear();
        }

        // The spawn points come from TestSize and the list must not be empty, because an index is
        // drawn from it below.
        List<Vector3> spawnPoints = TestSize.GetInstance().list_vec;
        // Each five levels add one enemy, using integer division: levels 0–4 give 2 enemies, and
        // level 12 gives 2 + 2 = 4.
        int total = 2 + playerDatas.player_level / 5;
        for (int i = 0; i < total; i++)
        {
            // Integer Random.Range excludes the upper bound, so prefabs tuoluo1 to tuoluo15 are
            // chosen. Spawn points are drawn independently, so two enemies can land on the same
            // point.
            GameObject enemy = Instantiate(Resources.Load("Tuoluo_prefab/tuoluo" + Random.Range(1, 16), typeof(GameObject))) as GameObject;
            enemy.transform.position = spawnPoints[Random.Range(0, spawnPoints.Count)];
            enemy.tag = "enemy";
            enemy.AddComponent<MoveEnemy>();
            GameObject difang_wei = Instantiate(playerDatas.difang_tuowei);
            difang_wei.transform.SetParent(enemy.transform);
            difang_wei.transform.localPosition = new Vector3(0, 0.047f, 0);
            // Each prefab needs a child named HeadBar. A world-space UIPanel on it shows a random
            // name from cfg_nameBase_list.
            UIPanel uiPanel = enemy.transform.Find("HeadBar").gameObject.AddComponent<UIPanel>();
            uiPanel.packageName = "TuoLuo";
            uiPanel.componentName = "HeadBar";
            uiPanel.container.renderMode = RenderMode.WorldSpace;
            uiPanel.container.scale = Vector2.one * 0.002611809f;
            uiPanel.container.rotationX = 100f;
            if (uiPanel.ui.GetChild("title") != null)
            {
                uiPanel.ui.GetChild("title").text = InitData.cfg_nameBase_list[Random.Range(0, InitData.cfg_nameBase_list.Count)].Name_zh;
            }
            enemy_list.Add(enemy);
        }
        // Equals total here, since the list was cleared before spawning.
        enemy_total_number = enemy_list.Count;
        Debug.Log("shuxin jinbuu =================");
    }
    /// <summary>
    /// 重置陀螺
    /// </summary>
    public void OnPlayer()
    {
        // The selected id from PlayerPrefs indexes cfg_tuoluobase_list directly and also names the
        // prefab tuoloN, so list positions and prefab numbers must line up. An unset selection
        // reads as 0.
        gcom_main_ui.GetChild("tu_icon").asLoader.url = "ui://TuoLuo/" + InitData.cfg_tuoluobase_list[PlayerPrefs.GetInt(DataInfos.TuoLuoSelect)].Name;
        // Only one player exists at a time: the previous one is destroyed before the new one is
        // created.
        if (player)
        {
            Destroy(player);
        }
        player = Instantiate(Resources.Load("Tuoluo_prefab/tuoluo" + PlayerPrefs.GetInt(DataInfos.TuoLuoSelect), typeof(GameObject))) as GameObject;
        player.transform.localPosition = Vector3.zero;
        player.AddComponent<PlayerCollerTag>();
        player.tag = "Player";
        // The prefab must carry a Rigidbody; freezing rotation stops collisions from rotating the
        // body.
        player.GetComponent<Rigidbody>().freezeRotation = true;

        // A trail object is parented to the player at the same local offset used for enemy trails.
        GameObject wofang_tuowei = Instantiate(playerDatas.wofang_tuowei);
        wofang_tuowei.transform.SetParent(player.transform);
        wofang_tuowei.transform.localPosition = new Vector3(0, 0.047f, 0);

        UIPanel uiPanel = player.transform.Find("HeadBar").gameObject.AddComponent<UIPanel>();
        uiPanel.packageName = "TuoLuo";
        uiPanel.componentName = "HeadBar";
        uiPanel.container.renderMode = RenderMode.WorldSpace;
        uiPanel.container.scale = Vector2.one * 0.002611809f;
        uiPanel.container.rotationX = 90f;
        uiPanel.ui.GetChild("title").text = PlayerPrefs.GetString(DataInfos.Player_Name);
    }

    public void OnScene()
    {
        if (play_scene)
        {
            Destroy(play_scene);
        }
        // Replaces the arena with prefab SceneN for the id saved under SceneSelect; SelectUI calls
        // this as soon as an owned scene is picked.
        play_scene = Instantiate(Resources.Load("Scene_prefab/Scene"+ PlayerPrefs.GetInt(DataInfos.SceneSelect), typeof(GameObject))) as GameObject;
    }

    /// <summary>
    /// 输了返回主页
    /// </summary>
    public void OnFailBackHome()
    {
        // Shows an interstitial ad before the menu returns.
        MyAdMgr.instance.UI_ShowIntersitial();
        gcom_main_ui.visible = true;
        // Reverses the enter transition and resets position and scale, because the enter tween
        // left the panel at scale 0.
        t_main_game.PlayReverse();
        gcom_main_ui.position = Vector3.zero;
        gcom_main_ui.scale = Vector2.one;
        btn_game.visible = true;
        player.transform.localPosition = Vector3.zero;
        // Ends battle input and moves the camera back to the menu view; a loss leaves the level
        // unchanged.
        InputManager.GetInstance().isBattle = false;
        OnRefreshData();
        CameraManage.GetInstance().OnMoveGameToAction();
    }
    /// <summary>
    /// 赢了返回主页
    /// </summary>
    public void OnSuccessBackHome()
    {
        // On a win the level rises by one and is saved at once, so the next OnGameReset may spawn
        // more enemies and Start restores the level on relaunch.
        playerDatas.player_level++;
        PlayerPrefs.SetInt(DataInfos.Player_level, playerDatas.player_level);
        gcom_main_ui.visible = true;
        t_main_game.PlayReverse();
        gcom_main_ui.position = Vector3.zero;
        gcom_main_ui.scale = Vector2.one;
        btn_game.visible = true;
        player.transform.localPosition = Vector3.zero;
        InputManager.GetInstance().isBattle = false;
        OnRefreshData();
        CameraManage.GetInstance().OnMoveGameToAction();
    }

    /// <summary>
    /// 界面大小
    /// </summary>
    /// <param name="gComponent"></param>
    /// <param name="isScale"></param>
    public void OnPannelScale(GComponent gComponent, bool isScale)
    {
        // Grows the component from 0 to 1 over 1 s, or shrinks it from 1 to 0 over 0.3 s.
        // Visibility is never changed, so a shrunk component stays in place at scale 0.
        if (isScale)
        {
            GTween.To(Vector2.zero, Vector2.one, 1f).OnUpdate((tweener) =>
            {
                gComponent.scale = new Vector2(tweener.value.vec2.x, tweener.value.vec2.y);
            });
        }
        else
        {
            GTween.To(Vector2.one, Vector2.zero, 0.3f).OnUpdate((tweener) =>
            {
                gComponent.scale = new Vector2(tweener.value.vec2.x, tweener.value.vec2.y);
            });
        }
    }
}
