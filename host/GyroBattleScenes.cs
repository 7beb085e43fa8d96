// The Gyro game's battle and training scenes. `Battle`: the game manager with its gyro prefab, gyro,
// pickup and game settings assets, spawn points, the stage bounds, the dismiss collider below them,
// the touch input (and the on-screen pad), the main camera, the coin manager and the result panels.
// `Training`: a player's gyro among bowling pins, the guide pages and a help page. Shared shapes
// (gyros, stages, game settings, UI prefabs) come from GyroMenuScene.cs, the object helpers from Scenes.cs.
using System;
using Fancy;
using Gyro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        static readonly bool battleScene = Add("Battle", Battle);
        static readonly bool trainingScene = Add("Training", Training);

        static void Battle()
        {
            RegisterGyroUIPrefabs(ScriptableObject.CreateInstance<GameEvent>());
            Engine.RegisterResource("PlayerArrow/Arrow", Engine.NewAsset("Arrow"));
            Vector2Variable pad = ScriptableObject.CreateInstance<Vector2Variable>();
            Engine.RegisterResource("Input/PadInputValue", pad);
            for (int i = 1; i <= 3; i++) // the ids of the stage database's three stages
            {
                Engine.RegisterResource("Stages/Stage_" + i, BattleGround(Engine.NewAsset("Stage_" + i)));
            }
            Transform canvas = Child(null, "Canvas").transform;
            CameraManager cameraManager = BattleCamera().gameObject.AddComponent<CameraManager>();
            cameraManager.highAnchor = Child(null, "CameraHighAnchor").transform;
            cameraManager.highAnchor.position = new Vector3(0f, 20f, -12f);
            cameraManager.highAnchor.rotation = Quaternion.Euler(55f, 0f, 0f);
            GameObject input = BattleInput();
            input.AddComponent<PadStick>().value = pad;

            // Points: four spawn points (two or three gyros), pickup and coin points, the bounds inside the ground.
            BattlePoints(Tags.Respawn, new Vector3(-4f, 0f, 0f), new Vector3(4f, 0f, 0f), new Vector3(0f, 0f, 4f), new Vector3(0f, 0f, -4f));
            BattlePoints(Tags.PickupSpawn, new Vector3(0f, 0.5f, 0f), new Vector3(-3f, 0.5f, 3f), new Vector3(3f, 0.5f, -3f));
            BattlePoints(Tags.CoinSpawn, new Vector3(2f, 0.5f, 2f), new Vector3(-2f, 0.5f, -2f), new Vector3(5f, 0.5f, 0f));
            GameObject bounds = Child(null, "StageBounds");
            BoxCollider box = bounds.AddComponent<BoxCollider>();
            box.isTrigger = true;
            box.size = new Vector3(16f, 4f, 16f);
            bounds.AddComponent<StageBounds>();
            // The play grid's bottom under the ground: a gyro falling onto it is dismissed with a burst.
            DismissCollider dismiss = Part<DismissCollider>(null, "DismissCollider");
            dismiss.transform.position = new Vector3(0f, -6f, 0f);
            dismiss.gameObject.AddComponent<BoxCollider>().size = new Vector3(40f, 1f, 40f);
            dismiss.particlePrefab = Engine.NewAsset("DismissParticle");

            // Coins: spawned while a round is played, collected into collectCoinCount.
            CoinManager coins = Part<CoinManager>(null, "CoinManager");
            coins.coinSpawnInteval = 4f;
            coins.collectCoinCount = ScriptableObject.CreateInstance<IntVariable>();
            GameObject coin = Engine.NewAsset("Coin");
            coin.AddComponent<SphereCollider>().isTrigger = true;
            CollectableCoin collectable = coin.AddComponent<CollectableCoin>();
            collectable.collectCount = coins.collectCoinCount;
            collectable.coinRenderer = coin.AddComponent<Renderer>();
            collectable.activeAudio = coin.AddComponent<AudioSource>();
            collectable.activeParticles = Engine.NewAsset("CoinParticles").AddComponent<ParticleSystem>();
            coins.coinPrefab = coin;

            // Game manager: by default the player against a weak and a strong AI. The gyros' rigidbody drag
            // stands in for the floor's friction, which the plain physics lacks.
            GameManager gm = Part<GameManager>(null, "GameManager");
            gm.m_GyroPrefab = BattleGyro();
            gm.currentRound = ScriptableObject.CreateInstance<IntVariable>();
            gm.roundResult = ScriptableObject.CreateInstance<IntVariable>();
            gm.gyroRuntimeList = ScriptableObject.CreateInstance<GyroRuntimeList>();
            gm.gyroDatabase = GyroDatabaseAsset();
            gm.gyroDatabase.gyroList.ForEach(g => g.gyroStats.RigidbodyDrag = 1f);
            gm.defaultSettings = GameSettingsAsset(100, GameSettings.GyroBrain.Player, GameSettings.GyroBrain.WeakAI, GameSettings.GyroBrain.StrongAI);
            gm.pickupDatabase = BattlePickups(canvas.gameObject);

            // Wiring of the scene: camera, coins, the first-play help page and the result panel.
            gm.gameStartEvent.AddListener(cameraManager.LowerCamera);
            gm.gameStartEvent.AddListener(coins.PrepareForNewGame);
            gm.playStartEvent.AddListener(coins.StartSpawning);
            gm.roundEndEvent.AddListener(coins.StopSpawning);
            gm.userFirstPlayEvent.AddListener(() => HelpPage.Show(canvas, () => gm.enabled = true));
            Text result = Part<Text>(canvas, "RoundResult");
            GameOverPanel over = Part<GameOverPanel>(canvas, "GameOverPanel", false);
            over.roundResult = gm.roundResult;
            over.collectCoinCount = coins.collectCoinCount;
            over.resultText = Part<Text>(over.transform, "Result");
            over.coinText = Part<Text>(over.transform, "Coins");
            AddButton(over.transform, "PlayAgainButton", gm.PlayAgain);
            AddButton(over.transform, "MainMenuButton", gm.GoToMainMenu);
            gm.roundStartEvent.AddListener(() => BattleShow(result, "Round " + gm.currentRound.Value));
            gm.roundEndEvent.AddListener(() => BattleShow(result, "Round " + gm.currentRound.Value + ": " + (RoundResult)gm.roundResult.Value + ", coins " + coins.collectCoinCount.Value));
            gm.gameCanContinueEvent.AddListener(gm.NextRound);
            gm.gameOverEvent.AddListener(over.Show);
        }

        // The training ground: the player's gyro in a ring of bowling pins. The help page's tap spawns the
        // pins and opens the first guide page; the touch screen turns the pages; a pin hit ends the guide.
        static void Training()
        {
            Engine.RegisterResource("PlayerArrow/Arrow", Engine.NewAsset("Arrow"));
            BattleGround(Child(null, "Ground"));
            Transform cam = BattleCamera().transform;
            cam.position = new Vector3(0f, 12f, -8f);
            cam.rotation = Quaternion.Euler(55f, 0f, 0f);
            BattleInput();
            GameObject gyro = Child(null, "TrainingGyro");
            BattleGyroBody(gyro).drag = 1f;
            gyro.AddComponent<PlayerController>();

            GameEvent hit = ScriptableObject.CreateInstance<GameEvent>();
            GameObject pin = Engine.NewAsset("Bowling");
            pin.layer = Layers.Obstacle;
            pin.AddComponent<BoxCollider>().size = new Vector3(0.4f, 1f, 0.4f);
            pin.AddComponent<TrainingGyroHit>().gyroHitEvent = hit;
            BowlingSpawner bowling = Part<BowlingSpawner>(null, "BowlingSpawner");
            bowling.transform.rotation = Quaternion.Euler(90f, 0f, 0f);
            bowling.bowlingPrefab = pin;
            bowling.xOffset = bowling.yOffset = 6f;
            bowling.cornerPadding = 1f;

            Transform canvas = Child(null, "Canvas").transform;
            TrainingPanel panel = Part<TrainingPanel>(canvas, "TrainingPanel");
            panel.touchScreen = AddButton(canvas, "TouchScreen", panel.HandleScreenTouch).gameObject;
            panel.touchTips = Child(canvas, "TouchTips");
            panel.pages = new PopupAnimation[3];
            for (int i = 0; i < 3; i++)
            {
                panel.pages[i] = Part<PopupAnimation>(canvas, "GuidePage" + i);
                panel.pages[i].gameObject.SetActive(false);
            }
            BattleListen(panel.gameObject, hit, panel.ShowOverTips);

            HelpPage help = Part<HelpPage>(canvas, "HelpPage");
            help.touchTips = Part<Image>(help.transform, "TouchTips");
            UnityEvent next = help.touchTips.gameObject.AddComponent<TouchToContinue>().continueEvent;
            next.AddListener(bowling.Reset);
            next.AddListener(panel.ShowNewPhase);
        }

        // The gyro prefab: body, direction rotator with the arrow holder, foot, controller and collision parts.
        static GyroController BattleGyro()
        {
            GameObject go = Engine.NewAsset("Gyro");
            BattleGyroBody(go);
            GyroController gyro = go.AddComponent<GyroController>();
            gyro.monsterAnchor = Child(go.transform, "MonsterAnchor").transform;
            gyro.particleRoot = Child(go.transform, "ParticleRoot").transform;
            gyro.dieSound = new AudioClip();
            go.AddComponent<CollisionProcessor>().hitSound = new AudioClip();
            go.AddComponent<CollisionProperty>().bounceScale.ConstantValue = 6f;
            return gyro;
        }

        // A gyro's body (layer Gyro) with its direction rotator, arrow holder and foot (layer GyroFoot).
        static Rigidbody BattleGyroBody(GameObject go)
        {
            go.layer = Layers.Gyro;
            Rigidbody body = go.AddComponent<Rigidbody>();
            go.AddComponent<SphereCollider>().center = new Vector3(0f, 0.6f, 0f);
            GameObject direction = Child(go.transform, "Direction");
            direction.AddComponent<RotateLocalEulerAngles>();
            GameObject foot = Child(go.transform, "Foot");
            foot.layer = Layers.GyroFoot;
            foot.transform.localPosition = new Vector3(0f, 0.05f, 0f);
            SphereCollider footCollider = foot.AddComponent<SphereCollider>();
            footCollider.radius = 0.1f;
            footCollider.isTrigger = true;
            GyroMovement movement = go.AddComponent<GyroMovement>();
            SetField(movement, "foot", foot.transform);
            SetField(movement, "arrowHolder", Child(direction.transform, "ArrowHolder").transform);
            return body;
        }

        // Reinforce, FrostNova (nova, frozen effect with the player's frozen events) and DelayBubble.
        static PickupDatabase BattlePickups(GameObject listeners)
        {
            PickupDatabase db = ScriptableObject.CreateInstance<PickupDatabase>();
            Reinforce reinforce = BattlePickup<Reinforce>("Reinforce", 6f);
            reinforce.activatedParticle = BattleParticle("ReinforceAura", true, 6f);
            db.pickupList.Add(reinforce);

            FrostNova frost = BattlePickup<FrostNova>("FrostNova", 3f);
            frost.activatedParticle = BattleParticle("FrostBurst", false, 1f);
            frost.novaPrefab = Engine.NewAsset("StickNova").AddComponent<StickNova>();
            frost.novaPrefab.freezeParticlePrefab = Engine.NewAsset("FreezeParticle");
            FrozenEffect frozen = Engine.NewAsset("FrozenEffect").AddComponent<FrozenEffect>();
            frozen.playerFrozenStartEvent = ScriptableObject.CreateInstance<GameEvent>();
            frozen.playerFrozenEndEvent = ScriptableObject.CreateInstance<GameEvent>();
            frost.novaPrefab.frozenEffectPrefab = frozen;
            Text tips = Part<Text>(listeners.transform, "UnfreezeTips");
            tips.gameObject.SetActive(false);
            BattleListen(listeners, frozen.playerFrozenStartEvent, () =>
            {
                tips.gameObject.SetActive(true);
                BattleShow(tips, "Frozen! Tap to break free");
            });
            BattleListen(listeners, frozen.playerFrozenEndEvent, () =>
            {
                BattleShow(tips, "Free again");
                tips.gameObject.SetActive(false);
            });
            db.pickupList.Add(frost);

            DelayBubble delay = BattlePickup<DelayBubble>("DelayBubble", 1f);
            GameObject bubble = Engine.NewAsset("StickBubble");
            bubble.AddComponent<SphereCollider>().isTrigger = true;
            delay.bubblePrefab = bubble.AddComponent<StickBubble>();
            db.pickupList.Add(delay);
            return db;
        }

        static T BattlePickup<T>(string name, float duration) where T : Pickup
        {
            GameObject go = Engine.NewAsset(name);
            go.tag = Tags.Pickup;
            go.layer = Layers.Item;
            go.AddComponent<SphereCollider>().isTrigger = true;
            PickupSpawnEffect effect = go.AddComponent<PickupSpawnEffect>();
            effect.lightCircle = Child(go.transform, "LightCircle").transform;
            effect.itemShape = Child(go.transform, "ItemShape").transform;
            T pickup = go.AddComponent<T>();
            pickup.duration = duration;
            PickupType type = ScriptableObject.CreateInstance<PickupType>();
            type.pickupName = name;
            SetField(pickup, "pickupType", type);
            return pickup;
        }

        // A particle asset's main settings (a new system loops for five seconds): a looping aura or a burst.
        static ParticleSystem BattleParticle(string name, bool loop, float duration)
        {
            ParticleSystem particle = Engine.NewAsset(name).AddComponent<ParticleSystem>();
            ParticleSystem.MainModule main = particle.main;
            main.loop = loop;
            main.duration = duration;
            return particle;
        }

        // The stage's floor: a 20 x 20 box whose top is at y = 0 (the gyros' feet raycast to it).
        static GameObject BattleGround(GameObject go)
        {
            BoxCollider floor = go.AddComponent<BoxCollider>();
            floor.center = new Vector3(0f, -0.5f, 0f);
            floor.size = new Vector3(20f, 1f, 20f);
            // A standing wheel by the floor turning 2 degrees a frame (RotateVector3).
            GameObject wheel = Child(go.transform, "Wheel");
            wheel.transform.localPosition = new Vector3(0f, 2f, 12f);
            wheel.transform.rotation = Quaternion.Euler(90f, 0f, 0f);
            wheel.AddComponent<RotateVector3>().vec = new Vector3(0f, 2f, 0f);
            return go;
        }

        static Camera BattleCamera()
        {
            Camera camera = Part<Camera>(null, "Main Camera");
            camera.tag = "MainCamera";
            return camera;
        }

        static GameObject BattleInput()
        {
            GameObject input = Child(null, "Input");
            input.tag = Tags.Input;
            input.AddComponent<TouchInput>();
            return input;
        }

        static void BattlePoints(string tag, params Vector3[] points)
        {
            GameObject root = Child(null, tag);
            root.tag = tag;
            for (int i = 0; i < points.Length; i++)
            {
                Child(root.transform, tag + i).transform.localPosition = points[i];
            }
        }

        static void BattleListen(GameObject go, GameEvent gameEvent, UnityAction response)
        {
            GameEventListener listener = go.AddComponent<GameEventListener>();
            listener.Event = gameEvent;
            listener.Response.AddListener(response);
        }

        // The result panel's text, printed for the host.
        static void BattleShow(Text text, string message)
        {
            text.text = message;
            Debug.Log(message);
        }
    }
}
