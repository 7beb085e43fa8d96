// The Gyro game's menu scene (`Menu`): the main panel with its enter animation, the wallet, the daily
// bonus popup, the gyro ring and stage preview with their select panels, the prepare panel, the store
// and the settings; buttons wired as the scene's onClick lists are (`press Name` in the host). The
// Gyro assets (gyros, stages, game settings) and the UI prefabs are made by internal helpers the
// Battle and Training scenes use too.
using Fancy;
using Gyro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        static readonly bool menuScene = Add("Menu", Menu);

        static void Menu()
        {
            GameEvent coinsChanged = ScriptableObject.CreateInstance<GameEvent>();
            GyroDatabase gyros = GyroDatabaseAsset();
            StageSettings stageSettings = ScriptableObject.CreateInstance<StageSettings>();
            RegisterGyroUIPrefabs(coinsChanged);

            // Panels: the first child wakes first, so MainPanel creates UserData before the others read it.
            Transform canvas = MenuNode(null, "Canvas").transform;
            Transform panels = MenuNode(canvas, "Panels").transform;
            OpenStoreHandler openStore = panels.gameObject.AddComponent<OpenStoreHandler>();
            MainPanel main = MenuPart<MainPanel>(panels, "MainPanel");
            Transform mainT = main.transform;
            GameObject selectGyroGo = MenuNode(panels, "SelectGyroPanel", false);
            GameObject stageGo = MenuNode(panels, "SelectStagePanel", false);
            GameObject prepareGo = MenuNode(panels, "PreparePanel", false);
            GameObject storeGo = MenuNode(panels, "StorePanel", false);
            PanelAnimation stageAnim = stageGo.AddComponent<PanelAnimation>();
            PanelAnimation prepareAnim = prepareGo.AddComponent<PanelAnimation>();
            openStore.storeAnimation = storeGo.AddComponent<PanelAnimation>();
            selectGyroGo.AddComponent<PanelAnimation>();
            SelectGyroPanel selectGyro = selectGyroGo.AddComponent<SelectGyroPanel>();
            SettingsPanel settings = MenuPart<SettingsPanel>(canvas, "SettingsPanel");
            settings.gameObject.SetActive(false);

            // Main panel and its enter animation.
            main.vsCamera = MenuNode(null, "VsCamera");
            main.menuCamera = MenuNode(null, "MenuCamera");
            main.spinnerEffect = MenuNode(null, "SpinnerEffect");
            main.leftMonster = MenuNode(null, "LeftMonster").transform;
            main.rightMonster = MenuNode(null, "RightMonster").transform;
            main.gameTitle = MenuNode(mainT, "GameTitle").transform;
            main.buttonPanel = MenuPart<CanvasGroup>(mainT, "ButtonPanel");
            main.vsText = MenuPart<Image>(mainT, "VsText");
            main.vsText.gameObject.AddComponent<RectTransform>();
            Transform buttons = main.buttonPanel.transform;
            MenuButton(buttons, "PlayButton", () => stageAnim.PushPanel(main.gameObject));
            MenuButton(buttons, "GyroButton", () => selectGyro.PresentUserEquippedGyro(main.gameObject));
            MenuButton(buttons, "StoreButton", openStore.OpenStore);
            MenuButton(buttons, "SettingsButton", settings.Open);

            // Wallet: coinsChangedEvent -> UpdateCoins.
            WalletUI wallet = MenuPart<WalletUI>(canvas, "WalletUI");
            wallet.coinNumber = MenuPart<Text>(wallet.transform, "CoinNumber");
            GameEventListener listener = wallet.gameObject.AddComponent<GameEventListener>();
            listener.Event = coinsChanged;
            listener.Response.AddListener(wallet.UpdateCoins);
            MenuButton(wallet.transform, "GetCoinsButton", wallet.PresentGetDailyCoins);

            // Daily bonus popup, opened by the first login of a day.
            GameObject bonusGo = MenuNode(canvas, "DailyBonusPanel", false);
            PopupAnimation bonusPopup = bonusGo.AddComponent<PopupAnimation>();
            DailyBonusPanel bonus = bonusGo.AddComponent<DailyBonusPanel>();
            bonus.coinsChangedEvent = coinsChanged;
            bonus.bonusData = new DailyBonusData[7];
            for (int i = 0; i < 7; i++)
            {
                bonus.bonusData[i] = ScriptableObject.CreateInstance<DailyBonusData>();
                bonus.bonusData[i].bonusNumber = 20 * (i + 1) + (i == 6 ? 60 : 0);
            }
            bonus.baseCell = MenuPart<DailyBonusCell>(MenuNode(bonusGo.transform, "Cells").transform, "Cell");
            bonus.baseCell.dayText = MenuPart<Text>(bonus.baseCell.transform, "Day");
            bonus.baseCell.bonusText = MenuPart<Text>(bonus.baseCell.transform, "Bonus");
            bonus.baseCell.gainedMark = MenuNode(bonus.baseCell.transform, "GainedMark");
            MenuButton(bonusGo.transform, "CloseBonusButton", () => bonusPopup.Close(true));
            main.firstLoginEvent.AddListener(bonusPopup.Open);

            // The equipped gyro shown on the main panel.
            GyroPreview preview = MenuPart<GyroPreview>(null, "GyroPreview");
            preview.database = gyros;
            preview.anchor = MenuNode(preview.transform, "Anchor").transform;

            // Gyro ring: a tray a gyro on a turning plane, panned by the select panel's PanInput.
            MenuGyroRing ring = MenuPart<MenuGyroRing>(null, "GyroRing");
            ring.gyroDatabase = gyros;
            ring.planeRotateScale = 360f;
            ring.plane = MenuNode(ring.transform, "Plane").transform;
            ring.spotlight = MenuPart<Light>(ring.transform, "Spotlight");
            ring.trays = new GyroTray[gyros.Count];
            for (int i = 0; i < gyros.Count; i++)
            {
                GyroTray tray = ring.trays[i] = MenuPart<GyroTray>(ring.plane, "Tray" + i);
                tray.anchor = MenuNode(tray.transform, "Anchor").transform;
                tray.lights = new[] { MenuNode(tray.transform, "Light") };
            }
            GameObject menuGyro = Engine.NewAsset("MenuGyro");
            ring.menuGyroPrefab = menuGyro.AddComponent<MenuGyro>();
            ring.menuGyroPrefab.monsterAnchor = MenuNode(menuGyro.transform, "MonsterAnchor").transform;

            // Select gyro panel.
            Transform sg = selectGyroGo.transform;
            selectGyro.gyroRing = ring;
            selectGyro.coinsChangedEvent = coinsChanged;
            selectGyro.mainSelectPanel = MenuNode(sg, "SelectMain");
            Transform sm = selectGyro.mainSelectPanel.transform;
            selectGyro.selectedIcon = MenuNode(sm, "SelectedIcon");
            selectGyro.selectButton = MenuButton(sm, "SelectGyroButton", selectGyro.SelectCurrentGyro).gameObject;
            selectGyro.buyButton = MenuButton(sm, "BuyGyroButton", selectGyro.BuyCurrentGyro).gameObject;
            selectGyro.priceInfo = MenuNode(sm, "PriceInfo");
            selectGyro.priceText = MenuPart<Text>(selectGyro.priceInfo.transform, "Price");
            selectGyro.gyroTitle = MenuPart<Image>(sm, "GyroTitle");
            selectGyro.speedSlider = MenuPart<Slider>(sm, "Speed");
            selectGyro.weightSlider = MenuPart<Slider>(sm, "Weight");
            selectGyro.powerSlider = MenuPart<Slider>(sm, "Power");
            selectGyro.speedGrade = MenuPart<Image>(sm, "SpeedGrade");
            selectGyro.weightGrade = MenuPart<Image>(sm, "WeightGrade");
            selectGyro.powerGrade = MenuPart<Image>(sm, "PowerGrade");
            selectGyro.maxSpeed.ConstantValue = 20f;
            selectGyro.maxWeight.ConstantValue = 4f;
            selectGyro.maxPower.ConstantValue = 0.5f;
            selectGyro.grades = new[] { new Sprite(), new Sprite(), new Sprite(), new Sprite() };
            MenuButton(sm, "BackButton", selectGyroGo.GetComponent<PanelAnimation>().PopPanel);
            GetNewGyroPanel getNewGyro = MenuPart<GetNewGyroPanel>(sg, "GetNewGyroPanel");
            getNewGyro.gameObject.AddComponent<PopupAnimation>();
            getNewGyro.touchTips = MenuPart<Image>(getNewGyro.transform, "TouchTips");
            getNewGyro.touchTips.gameObject.AddComponent<TouchToContinue>().continueEvent.AddListener(selectGyro.HideGetNewGyroUI);
            selectGyro.getNewGyroPanel = getNewGyro;
            PanInput gyroPan = MenuPart<PanInput>(sg, "GyroPan");
            gyroPan.onPanStartedEvent.AddListener(ring.OnUIPanStarted);
            gyroPan.onPanningEvent.AddListener(ring.OnUIPanning);
            gyroPan.onPanEndedEvent.AddListener(ring.OnUIPanEnded);

            // Select stage panel with the stage preview it turns on.
            Transform st = stageGo.transform;
            GameObject stageRender = MenuNode(null, "StageRenderTextures", false);
            stageGo.AddComponent<StageMainPanel>().stageRenderTextures = stageRender;
            SelectStagePanel selectStage = stageGo.AddComponent<SelectStagePanel>();
            StagePreview stages = MenuPart<StagePreview>(stageRender.transform, "StagePreview");
            stages.database = StageDatabaseAsset();
            stages.anchor = MenuNode(stages.transform, "Anchor").transform;
            stages.padding = 10f;
            stages.touchMoveScale = 20f;
            stages.onFocusChanged.AddListener(selectStage.OnFocusStageChanged);
            selectStage.stageSettings = stageSettings;
            selectStage.stageTitle = MenuPart<Image>(st, "StageTitle");
            selectStage.previousButton = MenuButton(st, "PreviousStageButton", stages.PresentPreviousStage).gameObject;
            selectStage.nextButton = MenuButton(st, "NextStageButton", stages.PresentNextStage).gameObject;
            selectStage.selectButton = MenuButton(st, "SelectStageButton", () => prepareAnim.PushPanel(stageGo)).gameObject;
            selectStage.buyButton = MenuButton(st, "BuyStageButton", selectStage.BuyFocusStage).gameObject;
            selectStage.priceObj = MenuNode(st, "PriceObj");
            selectStage.priceText = MenuPart<Text>(selectStage.priceObj.transform, "Price");
            MenuButton(st, "TrainButton", selectStage.GoToTrainScene);
            MenuButton(st, "BackButton", stageAnim.PopPanel);
            GetNewStagePanel getNewStage = MenuPart<GetNewStagePanel>(st, "GetNewStagePanel");
            getNewStage.gameObject.AddComponent<PopupAnimation>();
            selectStage.onNewStageUnlocked.AddListener(getNewStage.PresentAndDismiss);
            selectStage.onNewStageUnlocked.AddListener(wallet.UpdateCoins);
            PanInput stagePan = MenuPart<PanInput>(st, "StagePan");
            stagePan.onPanStartedEvent.AddListener(stages.OnUIPanStarted);
            stagePan.onPanningEvent.AddListener(stages.OnUIPanning);
            stagePan.onPanEndedEvent.AddListener(stages.OnUIPanEnded);

            // Prepare panel: three ease levels, each with its game settings (player plus AI brains).
            PreparePanel prepare = prepareGo.AddComponent<PreparePanel>();
            prepare.stageSettings = stageSettings;
            prepare.normalButton = new Sprite();
            prepare.selectedButton = new Sprite();
            prepare.easeLevelText = MenuPart<Text>(prepareGo.transform, "EaseLevel");
            prepare.easeLevelDescription = new[] { "Easy", "Normal", "Hard" };
            prepare.buttons = new Button[3];
            for (int i = 0; i < 3; i++)
            {
                int level = i;
                prepare.buttons[i] = MenuButton(prepareGo.transform, "EaseButton" + i, () => prepare.EaseLevelButtonPressed(level));
            }
            prepare.gameSettings = new[]
            {
                GameSettingsAsset(100, GameSettings.GyroBrain.Player, GameSettings.GyroBrain.WeakAI),
                GameSettingsAsset(200, GameSettings.GyroBrain.Player, GameSettings.GyroBrain.StrongAI),
                GameSettingsAsset(300, GameSettings.GyroBrain.Player, GameSettings.GyroBrain.WeakAI, GameSettings.GyroBrain.StrongAI),
            };
            MenuButton(prepareGo.transform, "StartButton", prepare.StartGame);
            MenuButton(prepareGo.transform, "BackButton", prepareAnim.PopPanel);

            // Store: coin packs, a pack paid by a rewarded ad, the no-ads unlock and restore.
            StorePanel store = storeGo.AddComponent<StorePanel>();
            Transform so = storeGo.transform;
            store.coinsChangedEvent = coinsChanged;
            store.coinDataLoaders = new CoinDataLoader[3];
            for (int i = 0; i < 3; i++)
            {
                store.coinDataLoaders[i] = MenuCoinPack(store, "CoinPack" + i, 500 * (i + 1) * (i + 1), 100 * i, "$" + (i * 2 + 1) + ".99", "coins_" + i);
            }
            store.rewardedAdsButton = MenuCoinPack(store, "AdPack", 60, 0, "Free", null).gameObject;
            store.noAdsLoader = MenuPart<UnlockDataLoader>(so, "NoAds");
            store.noAdsLoader.data = ScriptableObject.CreateInstance<StoreUnlockData>();
            store.noAdsLoader.data.price = "$1.99";
            store.noAdsLoader.data.appleProductId = "no_ads";
            store.noAdsLoader.price = MenuPart<Text>(store.noAdsLoader.transform, "Price");
            store.noAdsLoader.unlockButton = MenuButton(store.noAdsLoader.transform, "NoAdsButton", store.UnlockNoAds);
            store.noAdsLoader.unlockedButtonBg = new Sprite();
            store.noAdsLoader.unlockedText = MenuNode(store.noAdsLoader.transform, "Unlocked", false);
            MenuButton(so, "RestoreButton", store.RestorePurchased);
            MenuButton(so, "BackButton", openStore.storeAnimation.PopPanel);

            // Settings: sound and control type.
            settings.movePanel = MenuPart<RectTransform>(settings.transform, "MovePanel");
            settings.soundIcon = new Sprite();
            settings.noSoundIcon = new Sprite();
            settings.rotateIcon = new Sprite();
            settings.padIcon = new Sprite();
            settings.soundButton = MenuButton(settings.movePanel, "SoundButton", settings.ToggleSound).image;
            settings.controlButton = MenuButton(settings.movePanel, "ControlButton", settings.ToggleControlType).image;
            MenuButton(settings.movePanel, "CloseSettingsButton", settings.Close);
        }

        /// <summary>Four gyros at rising prices (id "1" free), sharing blank high (menu) and low (battle) prefabs.</summary>
        internal static GyroDatabase GyroDatabaseAsset()
        {
            GameObject highGyro = Engine.NewAsset("GyroHigh");
            highGyro.AddComponent<RotateLocalEulerAngles>();
            GrayMaterialController gray = highGyro.AddComponent<GrayMaterialController>();
            gray.renderers = new Renderer[] { highGyro.AddComponent<SkinnedMeshRenderer>() };
            gray.normalMats = new[] { new Material() };
            gray.grayMats = new[] { new Material() };
            GameObject highMonster = Engine.NewAsset("MonsterHigh");
            highMonster.AddComponent<Animator>();
            highMonster.AddComponent<AnimationController>();
            highMonster.AddComponent<AudioSource>();
            GameObject lowGyro = Engine.NewAsset("GyroLow");
            lowGyro.AddComponent<RotateLocalEulerAngles>();
            GameObject lowMonster = Engine.NewAsset("MonsterLow");
            lowMonster.AddComponent<Animator>();
            lowMonster.AddComponent<AnimationController>();
            lowMonster.AddComponent<MonsterAttack>().attackEffects = MenuNode(lowMonster.transform, "AttackEffects");

            GyroDatabase db = ScriptableObject.CreateInstance<GyroDatabase>();
            int[] prices = { 0, 300, 800, 1500 };
            for (int i = 0; i < prices.Length; i++)
            {
                GyroInfo info = ScriptableObject.CreateInstance<GyroInfo>();
                info.name = "Gyro" + (i + 1);
                info.gyroId = (i + 1).ToString();
                info.gyroPrice = prices[i];
                info.gyroTitle = new Sprite();
                info.gyroStats = ScriptableObject.CreateInstance<GyroStats>();
                info.gyroStats.TopSpeed = 10f + 2f * i;
                info.gyroStats.Weight = 1f + 0.5f * i;
                info.gyroStats.DragPower = 0.1f + 0.05f * i;
                info.gyroStats.MaxTorque = 1f + 0.5f * i;
                info.gyroStats.SpeedGrade = info.gyroStats.WeightGrade = info.gyroStats.PowerGrade = (GyroStats.Grade)i;
                info.gyroHighPrefab = highGyro;
                info.monsterHighPrefab = highMonster;
                info.gyroLowPrefab = lowGyro;
                info.monsterLowPrefab = lowMonster;
                db.gyroList.Add(info);
            }
            return db;
        }

        /// <summary>Three stages at rising prices (id "1" free), each with a blank preview prefab.</summary>
        internal static StageDatabase StageDatabaseAsset()
        {
            StageDatabase db = ScriptableObject.CreateInstance<StageDatabase>();
            int[] prices = { 0, 500, 1200 };
            for (int i = 0; i < prices.Length; i++)
            {
                StageInfo info = ScriptableObject.CreateInstance<StageInfo>();
                info.id = (i + 1).ToString();
                info.price = prices[i];
                info.title = new Sprite();
                info.smallPrefab = Engine.NewAsset("StageSmall" + info.id);
                db.stageList.Add(info);
            }
            return db;
        }

        /// <summary>A match's settings: one player a brain, gyros "1", "2"... (the player's is replaced by the equipped one).</summary>
        internal static GameSettings GameSettingsAsset(int winCoins, params GameSettings.GyroBrain[] brains)
        {
            GameSettings settings = ScriptableObject.CreateInstance<GameSettings>();
            settings.winCoins = winCoins;
            settings.loseCoins = winCoins / 10;
            for (int i = 0; i < brains.Length; i++)
            {
                settings.playerList.Add(new GameSettings.PlayerInfo { name = brains[i] + " " + (i + 1), brain = brains[i], gyroId = (i + 1).ToString() });
            }
            return settings;
        }

        /// <summary>The UI prefabs the Gyro scenes load: LoadingUI, PaymentMessage, GetCoinMessage, GetDailyCoinsDialog, HelpPage.</summary>
        internal static void RegisterGyroUIPrefabs(GameEvent coinsChanged)
        {
            Engine.RegisterResource("UI/LoadingUI", Engine.NewAsset("LoadingUI").AddComponent<LoadingUI>());

            GameObject payment = Engine.NewAsset("PaymentMessage");
            PaymentMessage pm = payment.AddComponent<PaymentMessage>();
            pm.box = MenuPart<RectTransform>(payment.transform, "Box");
            pm.icon = MenuPart<Image>(pm.box, "Icon");
            pm.result = MenuPart<Image>(pm.box, "Result");
            pm.iconSuccess = new Sprite();
            pm.iconFailure = new Sprite();
            pm.resultSuccess = new Sprite();
            pm.resultFailure = new Sprite();
            Engine.RegisterResource("UI/PaymentMessage", pm);

            GameObject coin = Engine.NewAsset("GetCoinMessage");
            GetCoinMessage cm = coin.AddComponent<GetCoinMessage>();
            cm.box = MenuPart<RectTransform>(coin.transform, "Box");
            cm.coinRect = MenuPart<RectTransform>(cm.box, "Coin");
            cm.numberText = MenuPart<Text>(cm.box, "Number");
            cm.numberText.gameObject.AddComponent<RectTransform>();
            Engine.RegisterResource("UI/GetCoinMessage", cm);

            GameObject dialog = Engine.NewAsset("GetDailyCoinsDialog");
            dialog.AddComponent<PopupAnimation>();
            GetDailyCoinsDialog dc = dialog.AddComponent<GetDailyCoinsDialog>();
            dc.coinChangeEvent = coinsChanged;
            dc.remainTimes = MenuPart<Text>(dialog.transform, "RemainTimes");
            dc.watchAdButton = MenuButton(dialog.transform, "WatchAdButton", dc.RequestWatchingAd);
            Engine.RegisterResource("UI/GetDailyCoinsDialog", dc);

            GameObject help = Engine.NewAsset("HelpPage");
            HelpPage hp = help.AddComponent<HelpPage>();
            hp.touchTips = MenuPart<Image>(help.transform, "TouchTips");
            hp.touchTips.gameObject.AddComponent<TouchToContinue>();
            Engine.RegisterResource("UI/HelpPage", hp);
        }

        // A store coin pack: its data, texts and the button that asks the store for it (a rewarded ad without a product id).
        static CoinDataLoader MenuCoinPack(StorePanel store, string name, int coins, int bonus, string price, string productId)
        {
            Button button = MenuButton(store.transform, name, null);
            CoinDataLoader pack = button.gameObject.AddComponent<CoinDataLoader>();
            pack.data = ScriptableObject.CreateInstance<StoreCoinData>();
            pack.data.coins = coins;
            pack.data.bonus = bonus;
            pack.data.price = price;
            pack.data.appleProductId = productId;
            pack.coinNumber = MenuPart<Text>(button.transform, "Coins");
            pack.bonusNumber = MenuPart<Text>(button.transform, "Bonus");
            pack.priceText = MenuPart<Text>(button.transform, "Price");
            button.onClick.AddListener(() =>
            {
                if (productId == null)
                {
                    store.OnAdsPackagePressed(button.gameObject);
                }
                else
                {
                    store.OnPackagePressed(button.gameObject);
                }
            });
            return pack;
        }

        static GameObject MenuNode(Transform parent, string name, bool active = true)
        {
            GameObject go = new GameObject(name);
            if (parent != null)
            {
                go.transform.SetParent(parent);
            }
            go.SetActive(active);
            return go;
        }

        static T MenuPart<T>(Transform parent, string name) where T : Component
        {
            return MenuNode(parent, name).AddComponent<T>();
        }

        // A uGUI button (with its Image) whose onClick calls that action.
        static Button MenuButton(Transform parent, string name, UnityAction onClick)
        {
            Button button = MenuPart<Button>(parent, name);
            button.gameObject.AddComponent<Image>();
            if (onClick != null)
            {
                button.onClick.AddListener(onClick);
            }
            return button;
        }
    }
}
