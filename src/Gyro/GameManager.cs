/*
 * Runs a battle scene. Awake resolves settings, creates user data, gives the player's slot the
 * equipped gyro id, empties the runtime gyro list and instantiates the selected stage. For a
 * first-time user it instead raises the help event and disables itself. Start prepares the waits,
 * optionally randomizes AI gyros, finds the spawn manager and begins the game. Each round is a
 * coroutine chain: respawn gyros, a frozen start phase, a play phase ticking pickups until the
 * round state says stop, and an end phase that records the result. Afterwards the continue or
 * game-over event fires, and the next round begins only when NextRound is called.
 */
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.Events;
using System.Collections;
using System.Collections.Generic;
using Fancy;

namespace Gyro
{
    /// <summary>
    /// 游戏管理
    /// </summary>
    public class GameManager : MonoBehaviour
    {
        /// <summary>
        /// 获胜所需回合数
        /// </summary>
        public int m_NumRoundsToWin = 5;
        /// <summary>
        /// 开始前延迟
        /// </summary>
        public float m_StartDelay = 3f;
        /// <summary>
        /// 结束前延迟
        /// </summary>
        public float m_EndDelay = 3f;
        /// <summary>
        /// 第一次生成物品时间
        /// </summary>
        public float m_FirstPickupSpawnTime = 5f;
        /// <summary>
        /// 是否随机人工智能陀螺
        /// </summary>
        public bool m_RandomAIGyro = true;
        /// <summary>
        /// 陀螺
        /// </summary>
        public GyroController m_GyroPrefab;
    
        /// <summary>
        /// 当前回合
        /// </summary>
        [Header("Variables")]
        public IntVariable currentRound;
        /// <summary>
        /// 回合结果
        /// </summary>
        public IntVariable roundResult;
        /// <summary>
        /// 陀螺实时列表
        /// </summary>
        public GyroRuntimeList gyroRuntimeList;
        
        /// <summary>
        /// 陀螺数据
        /// </summary>
        [Header("Database")]
        public GyroDatabase gyroDatabase;     // list of all gyro prefabs
        /// <summary>
        /// Source of random pickup prefabs; it is handed to the new PickupManager built at the
        /// start of every round.
        /// </summary>
        public PickupDatabase pickupDatabase; // list of all item prefabs

        /// <summary>
        /// 默认设置
        /// </summary>
        public GameSettings defaultSettings;

        /// <summary>
        /// 回合开始事件
        /// </summary>
        public UnityEvent roundStartEvent;
        /// <summary>
        /// 回合结束事件
        /// </summary>
        public UnityEvent roundEndEvent;
        /// <summary>
        /// 对战开始事件
        /// </summary>
        public UnityEvent playStartEvent;
        /// <summary>
        /// 开始游戏事件
        /// </summary>
        public UnityEvent gameStartEvent;
        /// <summary>
        /// 游戏可以继续事件
        /// </summary>
        public UnityEvent gameCanContinueEvent;
        /// <summary>
        /// 游戏结束事件
        /// </summary>
        public UnityEvent gameOverEvent;
        /// <summary>
        /// 用户第一次游戏事件
        /// </summary>
        public UnityEvent userFirstPlayEvent;

        /// <summary>
        /// 游戏设置
        /// </summary>
        private GameSettings m_GameSettings;
        /// <summary>
        /// 生成管理
        /// </summary>
        private SpawnManager m_SpawnManager;
        /// <summary>
        /// 开始等待时间
        /// </summary>
        private WaitForSeconds m_StartWait;
        /// <summary>
        /// 结束等待时间
        /// </summary>
        private WaitForSeconds m_EndWait;
        /// <summary>
        /// 游戏状态
        /// </summary>
        private GameState m_GameState;
    
        /// <summary>
        /// Managers
        /// </summary>
        private PickupManager m_PickupManager;

        /// <summary>
        /// Called by the 'Play Again' button in the GUI.
        /// </summary>
        public void PlayAgain()
        {
            // Reloading the battle scene runs Awake and Start again, so StartGame builds a fresh
            // GameState and resets the round counter to 0.
            SceneManager.LoadScene("Battle");
        }

        /// <summary>
        /// 回到主菜单
        /// </summary>
        public void GoToMainMenu()
        {
            SceneManager.LoadScene("Menu");
        }

        /// <summary>
        /// 下一回合
        /// </summary>
        public void NextRound()
        {
            //开启回合循环
            StartCoroutine(RoundLoop());
        }

        /// <summary>
        /// 生成所有陀螺
        /// </summary>
        private void SpawnAllGyros()
        {
            //新建陀螺实时列表
            gyroRuntimeList.Items = new List<GyroController>();
            // The n-th player state gets spawn point n, so the order of the settings' player list
            // decides where each gyro appears.
            int indexSpawn = 0;
            //遍历所有玩家状态
            foreach( GameState.PlayerState playerState in m_GameState.playerStates)
            {
                //生成陀螺
                GyroController gyro = Instantiate(m_GyroPrefab);
                //陀螺建置
                gyro.Setup(playerState, m_SpawnManager.GetSpawnPoint(indexSpawn), gyroDatabase, gyroRuntimeList);
                indexSpawn++;
                //陀螺添加到陀螺实时列表中
                gyroRuntimeList.Add(gyro);
            }
        }

        /// <summary>
        /// 清除陀螺实时列表
        /// </summary>
        private void ClearGyros()
        {
            // Returns with nothing destroyed when no runtime list asset is assigned.
            if(gyroRuntimeList == null)
            {
                return;
            }

            //销毁陀螺
            foreach(GyroController gyro in gyroRuntimeList.Items)
            {
                // A gyro the dismiss collider took is destroyed already.
                if (gyro)
                {
                    // Unity destroys the object at the end of the frame, but the list is emptied
                    // right below, so no stale reference stays in it.
                    Destroy(gyro.gameObject);
                }
            }
            //清除
            gyroRuntimeList.Items.Clear();
        }

        /// <summary>
        /// The order matters. Settings must be resolved before LoadUserData writes into their
        /// player list. User data must exist before CreateStage reads the selected stage id and
        /// HandleFirstUserHelp reads the tutorial level.
        /// </summary>
        void Awake()
        {
            //读取游戏设置
            LoadGameSettings();
            //生成当前用户的数据
            LoadUserData();

            //初始化陀螺列表
            InitGyroList();
            //创建舞台
            CreateStage();

            //首次游戏引导
            HandleFirstUserHelp();
        }

        /// <summary>
        /// Start this instance.
        /// </summary>
        void Start()
        {
            // Built once and reused by every round's yields, which avoids a new allocation per
            // round; the delays are read here, so inspector values are taken as they stand at
            // Start.
            m_StartWait = new WaitForSeconds (m_StartDelay);
            m_EndWait = new WaitForSeconds (m_EndDelay);

            // Runs after LoadUserData gave the player slot its gyro id and before StartGame wraps
            // the player list in a GameState, so AI picks are made once per scene load.
            RandomizeAI();

            // load spawn location
            LoadSpawnPoints(m_GameSettings);

            //开始游戏
            StartGame();
        }

        /// <summary>
        /// Acts only when ftueLevel is 0. It bumps and saves the level so this happens once, fires
        /// the first-play event, then disables the component. A disabled MonoBehaviour gets no
        /// Start, so no game starts until something enables it again.
        /// </summary>
        private void HandleFirstUserHelp()
        {
            if(UserData.Instance.ftueLevel == 0)
            {
                UserData.Instance.ftueLevel++;
                UserData.Instance.Save();

                //首次游戏
                userFirstPlayEvent.Invoke();
                enabled = false;
            }
        }

        /// <summary>
        /// A GameSettings placed in the static activeSettings takes priority. When none is set, the
        /// default asset is used and also stored as active, so later readers of activeSettings see
        /// the same object.
        /// </summary>
        private void LoadGameSettings()
        {
            m_GameSettings = GameSettings.activeSettings;
            if(m_GameSettings == null)
            {
                m_GameSettings = defaultSettings;
                GameSettings.activeSettings = defaultSettings;
            }
        }

        /// <summary>
        /// 生成当前用户的数据
        /// </summary>
        private void LoadUserData()
        {
            //生成用户数据
            UserData.Create();

            //遍历陀螺大脑
            foreach (GameSettings.PlayerInfo thisPlayer in m_GameSettings.playerList)
            {
                //如果该陀螺大脑，则为玩家使用的陀螺
                if (thisPlayer.brain == GameSettings.GyroBrain.Player)
                {
                    //陀螺的ID
                    thisPlayer.gyroId = UserData.Instance.GetEquippedGyroId();
                    // Only the first Player-brain entry receives the equipped gyro id; any later
                    // Player entry keeps the id it already had.
                    return;
                }
            }
        }

        /// <summary>
        /// 初始化陀螺列表
        /// </summary>
        private void InitGyroList()
        {
            // Empties the shared list asset before any gyro of this scene is spawned.
            gyroRuntimeList.Items.Clear();
        }

        /// <summary>
        /// Creates the stage.
        /// </summary>
        private void CreateStage()
        {
            // Stage prefabs are loaded by name from a Resources folder; for example, a selected
            // stage id of 2 loads Stages/Stage_2. A missing prefab is only logged, and setup goes
            // on without a stage.
            string envPath = "Stages/Stage_" + UserData.Instance.GetSelectedStageId();
            GameObject envPrefab = Resources.Load<GameObject>(envPath);

            if (envPrefab)
            {
                Instantiate(envPrefab);
            }
            else
            {
                Debug.LogError("Failed to load environment prefab! " + envPath);
            }
        }

        /// <summary>
        /// 载入生成点
        /// </summary>
        /// <param name="settings">Settings.</param>
        private void LoadSpawnPoints(GameSettings settings)
        {
            //根据标签获取重生点的游戏对象
            GameObject respawn = GameObject.FindGameObjectWithTag(Tags.Respawn);
            // Without a Respawn-tagged object, m_SpawnManager is left unset.
            if (respawn)
            {
                //获取生成管理组件
                m_SpawnManager = respawn.GetComponent<SpawnManager>();
                //如果没有获取到，则为游戏对象添加组件
                if (m_SpawnManager == null)
                {
                    // A respawn object that lacks the component still works: one is added, and its
                    // children become the spawn points.
                    m_SpawnManager = respawn.AddComponent<SpawnManager>();
                }
                //生成管理初始化
                m_SpawnManager.Setup(settings.playerList);
            }
        }

        /// <summary>
        /// 载入物品生成点
        /// </summary>
        /// <returns>The pick up spawn points.</returns>
        private Transform[] LoadPickupSpawnPoints()
        {
            // Pickup spawn points are the children of the PickupSpawn-tagged object; null is
            // returned when the stage has no such object.
            GameObject pickupSpawn = GameObject.FindGameObjectWithTag(Tags.PickupSpawn);
            if (pickupSpawn)
            {
                return Utilities.LoadChildren(pickupSpawn.transform);
            }

            return null;
        }

        /// <summary>
        /// Randomizes the AI.
        /// </summary>
        private void RandomizeAI()
        {
            //如果不随机人工智能陀螺，则不处理
            if (!m_RandomAIGyro)
            {
                return;
            }

            //遍历所有陀螺大脑
            foreach (GameSettings.PlayerInfo thisPlayer in m_GameSettings.playerList)
            {
                //如果陀螺大脑不是玩家，则为该陀螺随机ID
                if (thisPlayer.brain != GameSettings.GyroBrain.Player)
                {
                    // Random.Range with int bounds excludes the upper bound, so the index runs
                    // from 0 to Count-1 with equal chance.
                    GyroInfo gyroInfo = gyroDatabase.GetEntry(Random.Range(0, gyroDatabase.Count));
                    thisPlayer.gyroId = gyroInfo.gyroId;
                }
            }
        }

        /// <summary>
        /// 开始游戏
        /// </summary>
        private void StartGame ()
        {
            // Create our Game State
            m_GameState = GameState.CreateFromSettings(m_GameSettings);

            // round num = 0
            m_GameState.Init(currentRound);

            //执行游戏开始事件回调
            gameStartEvent.Invoke();
            //下一回合
            NextRound();
        }

        /// <summary>
        /// 回合循环
        /// </summary>
        /// <returns>The all gyros.</returns>
        private IEnumerator RoundLoop()
        {
            //清除陀螺
            ClearGyros();
            //生成陀螺
            SpawnAllGyros();

            //开始回合开始
            yield return StartCoroutine (RoundStarting ());
            //开始回合
            yield return StartCoroutine (RoundPlaying());
            //开始回合结束
            yield return StartCoroutine (RoundEnding());

            //回合数达到该上限则结束游戏
            if (!m_GameState.ShouldFinishGame())
            {
                //执行游戏可以继续事件回调
                gameCanContinueEvent.Invoke();
            }
            else
                //达到回合上限就执行游戏结束事件回调
            {
                // Raised once either side has enough round results; no further round is started
                // from here.
                gameOverEvent.Invoke();
            }
        }

        /// <summary>
        /// 回合开始
        /// </summary>
        /// <returns>The starting.</returns>
        private IEnumerator RoundStarting()
        {
            //禁止陀螺控制
            DisableGyroControl();

            //加载物品的生成点
            Transform[] respawnPoints = LoadPickupSpawnPoints();
            //创建物品管理
            m_PickupManager = new PickupManager(pickupDatabase, respawnPoints);

            //开始回合
            m_GameState.OnBeginRound();

            // Listeners run while controls are already disabled and the round counter has just
            // been increased.
            roundStartEvent.Invoke();

            // Gyros stay frozen for the whole start delay before RoundPlaying enables control.
            yield return m_StartWait;
        }

        /// <summary>
        /// 回合
        /// </summary>
        /// <returns>The playing.</returns>
        private IEnumerator RoundPlaying()
        {
            //启用陀螺的控制
            EnableGyroControl();
            //执行对战开始事件的回调
            playStartEvent.Invoke();

            //设置第一次物品创建的时间
            m_PickupManager.SetFirstSpawn(m_FirstPickupSpawnTime);

            //当回合达成则循环离开
            while (!m_GameState.ShouldFinishRound ()) {
                // Polled once per frame. The play phase ends on the first frame ShouldFinishRound
                // returns true, and pickups stop ticking from then on.
                m_PickupManager.Tick();
                yield return null;
            }
        }

        /// <summary>
        /// 回合结束
        /// </summary>
        /// <returns>The ending.</returns>
        private IEnumerator RoundEnding()
        {
            // Disable gyro during end
            DisableGyroControl();
            // Playing is switched off and pickups are cleaned up before OnEndRound reads which
            // gyros are still alive.
            TurnGyroOff();
            m_PickupManager.CleanUp();

            //回合结束并返回获胜的陀螺
            GyroController winner = m_GameState.OnEndRound();

            //设置回合结果
            RoundResultUtility.SetResultValue(roundResult, EndMessage(winner));
            //执行回合结束事件的回调
            roundEndEvent.Invoke();

            // The result stays visible for the end delay before RoundLoop chooses the continue or
            // game-over event.
            yield return m_EndWait;
        }

        /// <summary>
        /// A round counts as a player win only when some gyro survived and the first survivor has
        /// the Player brain. No survivor, or an AI survivor, is a loss.
        /// </summary>
        private RoundResult EndMessage(GyroController winner)
        {
            if(winner!=null && winner.playerState.playerInfo.brain == GameSettings.GyroBrain.Player)
            {
                Debug.Log("duijue胜利!"+winner);
                return RoundResult.PlayerWin;
            }
            return RoundResult.PlayerLose;
        }

        /// <summary>
        /// 启用陀螺控件
        /// </summary>
        private void EnableGyroControl()
        {
            // Entries may be gyros that were destroyed during play; Unity's bool conversion treats
            // them as false, so they are skipped.
            List<GyroController> allGyros = gyroRuntimeList.Items;
            for (int i = 0; i < allGyros.Count; i++) {
                if (allGyros[i]) {
                    allGyros[i].SetControlEnabled(true);
                }
            }
        }

        /// <summary>
        /// 禁止陀螺控制
        /// </summary>
        private void DisableGyroControl()
        {
            // Same destroyed-gyro skip as EnableGyroControl; this runs at round start and at round
            // end.
            List<GyroController> allGyros = gyroRuntimeList.Items;
            for (int i = 0; i < allGyros.Count; i++) {
                if (allGyros[i]) {
                    allGyros[i].SetControlEnabled(false);
                }
            }
        }

        /// <summary>
        /// 关闭陀螺
        /// </summary>
        private void TurnGyroOff()
        {
            foreach(GyroController gyro in gyroRuntimeList.Items)
            {
                gyro.SetPlaying(false);
            }
        }
    }
}
