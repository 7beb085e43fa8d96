// The Gyro game's menu scene (`Menu`): the main panel with its enter animation, the wallet, the daily
// bonus popup, the gyro ring and stage preview with their select panels, the prepare panel, the store
// and the settings; buttons wired as the scene's onClick lists are (`press Name` in the host). The
// Gyro assets (gyros, stages, game settings) and the UI prefabs are made by internal helpers the
// Battle and Training scenes use too.
using Fancy;
using Gyro;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// Registers Menu under the scene name "Menu" while the class's static fields initialize.
        /// The bool result is kept only so the call can sit in a field initializer, like the other
        /// scenes' registrations.
        /// </summary>
        static readonly bool menuScene = Add("Menu", Menu);

        static void Menu()
        {
            // One event instance is handed to the wallet's listener, the daily bonus panel, the
            // select gyro panel, the store and the registered GetDailyCoinsDialog prefab.
            // Whichever of them raises it reaches WalletUI.UpdateCoins through the listener made
            // below.
            GameEvent coinsChanged = ScriptableObject.CreateInstance<GameEvent>();
            // A single database object is given to both GyroPreview and MenuGyroRing, so the
            // preview and the ring read the same GyroInfo instances.
            GyroDatabase gyros = GyroDatabaseAsset();
            // The same StageSettings instance goes to SelectStagePanel and to PreparePanel. It is
            // the only object the two panels share here.
            StageSettings stageSettings = ScriptableObject.CreateInstance<StageSettings>();
            // The UI prefabs are registered as named resources before any panel exists.
            // GetDailyCoinsDialog gets the same coinsChanged event as the menu's own panels.
            RegisterGyroUIPrefabs(coinsChanged);

            // Panels: the first child wakes first, so MainPanel creates UserData before the others read it.
            Transform canvas = Child(null, "Canvas").transform;
            Transform panels = Child(canvas, "Panels").transform;
            // OpenStoreHandler sits on the Panels parent. It holds the store panel's
            // PanelAnimation, assigned a few lines below.
            OpenStoreHandler openStore = panels.gameObject.AddComponent<OpenStoreHandler>();
            MainPanel main = Part<MainPanel>(panels, "MainPanel");
            Transform mainT = main.transform;
            GameObject selectGyroGo = Child(panels, "SelectGyroPanel", false);
            GameObject stageGo = Child(panels, "SelectStagePanel", false);
            GameObject prepareGo = Child(panels, "PreparePanel", false);
            GameObject storeGo = Child(panels, "StorePanel", false);
            // Each of the four panel objects gets a PanelAnimation. Stage and prepare keep theirs
            // in locals for the button lambdas, the store's is held by openStore, and the select
            // gyro panel's is fetched back with GetComponent for its back button.
            PanelAnimation stageAnim = stageGo.AddComponent<PanelAnimation>();
            PanelAnimation prepareAnim = prepareGo.AddComponent<PanelAnimation>();
            openStore.storeAnimation = storeGo.AddComponent<PanelAnimation>();
            selectGyroGo.AddComponent<PanelAnimation>();
            SelectGyroPanel selectGyro = selectGyroGo.AddComponent<SelectGyroPanel>();
            // The settings panel is a child of the canvas, not of Panels. It is switched off here
            // and shown only through SettingsButton's settings.Open.
            SettingsPanel settings = Part<SettingsPanel>(canvas, "SettingsPanel");
            settings.gameObject.SetActive(false);

            // Main panel and its enter animation.
            main.vsCamera = Child(null, "VsCamera");
            // The cameras and monsters are root objects (null parent) rather than canvas children,
            // since they belong to the 3D scene.
            main.menuCamera = Child(null, "MenuCamera");
            main.spinnerEffect = Child(null, "SpinnerEffect");
            main.leftMonster = Child(null, "LeftMonster").transform;
            main.rightMonster = Child(null, "RightMonster").transform;
            main.gameTitle = Child(mainT, "GameTitle").transform;
            main.buttonPanel = Part<CanvasGroup>(mainT, "ButtonPanel");
            main.vsText = Part<Image>(mainT, "VsText");
            main.vsText.gameObject.AddComponent<RectTransform>();
            Transform buttons = main.buttonPanel.transform;
            // PlayButton pushes the stage panel's animation, passing the main panel's object as
            // the argument. The gyro button instead goes through
            // SelectGyroPanel.PresentUserEquippedGyro rather than a PanelAnimation call.
            AddButton(buttons, "PlayButton", () => stageAnim.PushPanel(main.gameObject));
            AddButton(buttons, "GyroButton", () => selectGyro.PresentUserEquippedGyro(main.gameObject));
            AddButton(buttons, "StoreButton", openStore.OpenStore);
            AddButton(buttons, "SettingsButton", settings.Open);

            // Wallet: coinsChangedEvent -> UpdateCoins.
            WalletUI wallet = Part<WalletUI>(canvas, "WalletUI");
            wallet.coinNumber = Part<Text>(wallet.transform, "CoinNumber");
            GameEventListener listener = wallet.gameObject.AddComponent<GameEventListener>();
            listener.Event = coinsChanged;
            // UpdateCoins runs on every raise of coinsChanged, whichever panel raised it.
            listener.Response.AddListener(wallet.UpdateCoins);
            AddButton(wallet.transform, "GetCoinsButton", wallet.PresentGetDailyCoins);

            // Daily bonus popup, opened by the first login of a day.
            GameObject bonusGo = Child(canvas, "DailyBonusPanel", false);
            PopupAnimation bonusPopup = bonusGo.AddComponent<PopupAnimation>();
            DailyBonusPanel bonus = bonusGo.AddComponent<DailyBonusPanel>();
            bonus.coinsChangedEvent = coinsChanged;
            // Seven days of bonus, 20 coins a day rising, with 60 extra on the last. i = 0 gives
            // 20, i = 5 gives 120, and i = 6 gives 20 * 7 + 60 = 200.
            bonus.bonusData = new DailyBonusData[7];
            for (int i = 0; i < 7; i++)
            {
                bonus.bonusData[i] = ScriptableObject.CreateInstance<DailyBonusData>();
                bonus.bonusData[i].bonusNumber = 20 * (i + 1) + (i == 6 ? 60 : 0);
            }
            // Only one cell is built, under a "Cells" parent, and stored as the panel's baseCell.
            bonus.baseCell = Part<DailyBonusCell>(Child(bonusGo.transform, "Cells").transform, "Cell");
            bonus.baseCell.dayText = Part<Text>(bonus.baseCell.transform, "Day");
            bonus.baseCell.bonusText = Part<Text>(bonus.baseCell.transform, "Bonus");
            bonus.baseCell.gainedMark = Child(bonus.baseCell.transform, "GainedMark");
            // Close(true) is wrapped in a lambda because onClick listeners take no argument.
            AddButton(bonusGo.transform, "CloseBonusButton", () => bonusPopup.Close(true));
            // MainPanel's firstLoginEvent opens the popup, so the bonus panel never opens itself
            // here.
            main.firstLoginEvent.AddListener(bonusPopup.Open);

            // The equipped gyro shown on the main panel, under the camera its show turns on (reloads on each show).
            GyroPreview preview = Part<GyroPreview>(main.vsCamera, "GyroPreview");
            preview.database = gyros;
            preview.anchor = Child(preview.transform, "Anchor").transform;

            // Gyro ring: ten trays 36 degrees apart on a turning plane, the gyros on the first ones (the
            // others empty), panned by the select panel's PanInput (270 px a tray).
            MenuGyroRing ring = Part<MenuGyroRing>(null, "GyroRing");
            ring.gyroDatabase = gyros;
            ring.planeRotateScale = 144f;
            ring.plane = Child(ring.transform, "Plane").transform;
            ring.spotlight = Part<Light>(ring.transform, "Spotlight");
            // The tray count comes from the array length in the loop, so resizing the array here
            // is enough to change how many trays are built. Each tray gets its own anchor and a
            // one-element lights array.
            ring.trays = new GyroTray[10];
            for (int i = 0; i < ring.trays.Length; i++)
            {
                GyroTray tray = ring.trays[i] = Part<GyroTray>(ring.plane, "Tray" + i);
                tray.anchor = Child(tray.transform, "Anchor").transform;
                tray.lights = new[] { Child(tray.transform, "Light") };
            }
            // One MenuGyro asset is the ring's prefab for every gyro it shows. Its MonsterAnchor
            // child is where a monster is placed on it.
            GameObject menuGyro = Engine.NewAsset("MenuGyro");
            ring.menuGyroPrefab = menuGyro.AddComponent<MenuGyro>();
            ring.menuGyroPrefab.monsterAnchor = Child(menuGyro.transform, "MonsterAnchor").transform;

            // Select gyro panel.
            Transform selectGyroT = selectGyroGo.transform;
            selectGyro.gyroRing = ring;
            selectGyro.coinsChangedEvent = coinsChanged;
            selectGyro.mainSelectPanel = Child(selectGyroT, "SelectMain");
            Transform selectMainT = selectGyro.mainSelectPanel.transform;
            selectGyro.selectedIcon = Child(selectMainT, "SelectedIcon");
            // The panel stores the select and buy buttons' GameObjects, not their Button
            // components.
            selectGyro.selectButton = AddButton(selectMainT, "SelectGyroButton", selectGyro.SelectCurrentGyro).gameObject;
            selectGyro.buyButton = AddButton(selectMainT, "BuyGyroButton", selectGyro.BuyCurrentGyro).gameObject;
            selectGyro.priceInfo = Child(selectMainT, "PriceInfo");
            selectGyro.priceText = Part<Text>(selectGyro.priceInfo.transform, "Price");
            selectGyro.gyroTitle = Part<Image>(selectMainT, "GyroTitle");
            selectGyro.speedSlider = Part<Slider>(selectMainT, "Speed");
            selectGyro.weightSlider = Part<Slider>(selectMainT, "Weight");
            selectGyro.powerSlider = Part<Slider>(selectMainT, "Power");
            selectGyro.speedGrade = Part<Image>(selectMainT, "SpeedGrade");
            selectGyro.weightGrade = Part<Image>(selectMainT, "WeightGrade");
            selectGyro.powerGrade = Part<Image>(selectMainT, "PowerGrade");
            // These are the upper ends for the stat sliders. Gyro 4 in GyroDatabaseAsset has
            // TopSpeed 16 and Weight 2.5, both under the 20 and 4 set here.
            selectGyro.maxSpeed.ConstantValue = 20f;
            selectGyro.maxWeight.ConstantValue = 4f;
            selectGyro.maxPower.ConstantValue = 0.5f;
            // Four grade sprites, one for each grade value GyroDatabaseAsset assigns
            // ((GyroStats.Grade)0 to 3).
            selectGyro.grades = new[] { new Sprite(), new Sprite(), new Sprite(), new Sprite() };
            // The select gyro panel's PanelAnimation was not kept in a local, so it is read back
            // from the object it was added to.
            AddButton(selectMainT, "BackButton", selectGyroGo.GetComponent<PanelAnimation>().PopPanel);
            GetNewGyroPanel getNewGyro = Part<GetNewGyroPanel>(selectGyroT, "GetNewGyroPanel");
            getNewGyro.gameObject.AddComponent<PopupAnimation>();
            getNewGyro.touchTips = Part<Image>(getNewGyro.transform, "TouchTips");
            // Tapping the new-gyro panel's tips hides it through SelectGyroPanel.HideGetNewGyroUI.
            getNewGyro.touchTips.gameObject.AddComponent<TouchToContinue>().continueEvent.AddListener(selectGyro.HideGetNewGyroUI);
            selectGyro.getNewGyroPanel = getNewGyro;
            // The panel's PanInput forwards pan start, move and end to the ring. The ring receives
            // no touch input other than these.
            PanInput gyroPan = Part<PanInput>(selectGyroT, "GyroPan");
            gyroPan.onPanStartedEvent.AddListener(ring.OnUIPanStarted);
            gyroPan.onPanningEvent.AddListener(ring.OnUIPanning);
            gyroPan.onPanEndedEvent.AddListener(ring.OnUIPanEnded);

            // Select stage panel with the stage preview it turns on.
            Transform stageT = stageGo.transform;
            // The stage render objects are a root object that starts switched off. StageMainPanel
            // holds the reference to it.
            GameObject stageRender = Child(null, "StageRenderTextures", false);
            stageGo.AddComponent<StageMainPanel>().stageRenderTextures = stageRender;
            SelectStagePanel selectStage = stageGo.AddComponent<SelectStagePanel>();
            StagePreview stages = Part<StagePreview>(stageRender.transform, "StagePreview");
            stages.database = StageDatabaseAsset();
            stages.anchor = Child(stages.transform, "Anchor").transform;
            stages.padding = 10f;
            stages.touchMoveScale = 20f;
            // StagePreview reports each focus change to SelectStagePanel, which updates the title,
            // price and buttons for the focused stage.
            stages.onFocusChanged.AddListener(selectStage.OnFocusStageChanged);
            selectStage.stageSettings = stageSettings;
            selectStage.stageTitle = Part<Image>(stageT, "StageTitle");
            selectStage.previousButton = AddButton(stageT, "PreviousStageButton", stages.PresentPreviousStage).gameObject;
            selectStage.nextButton = AddButton(stageT, "NextStageButton", stages.PresentNextStage).gameObject;
            // Selecting a stage pushes the prepare panel, passing the stage panel's object as the
            // argument.
            selectStage.selectButton = AddButton(stageT, "SelectStageButton", () => prepareAnim.PushPanel(stageGo)).gameObject;
            selectStage.buyButton = AddButton(stageT, "BuyStageButton", selectStage.BuyFocusStage).gameObject;
            selectStage.priceObj = Child(stageT, "PriceObj");
            selectStage.priceText = Part<Text>(selectStage.priceObj.transform, "Price");
            AddButton(stageT, "TrainButton", selectStage.GoToTrainScene);
            AddButton(stageT, "BackButton", stageAnim.PopPanel);
            GetNewStagePanel getNewStage = Part<GetNewStagePanel>(stageT, "GetNewStagePanel");
            getNewStage.gameObject.AddComponent<PopupAnimation>();
            // An unlock both shows the new-stage popup and refreshes the wallet directly, without
            // going through coinsChanged.
            selectStage.onNewStageUnlocked.AddListener(getNewStage.PresentAndDismiss);
            selectStage.onNewStageUnlocked.AddListener(wallet.UpdateCoins);
            PanInput stagePan = Part<PanInput>(stageT, "StagePan");
            stagePan.onPanStartedEvent.AddListener(stages.OnUIPanStarted);
            stagePan.onPanningEvent.AddListener(stages.OnUIPanning);
            stagePan.onPanEndedEvent.AddListener(stages.OnUIPanEnded);

            // Prepare panel: three ease levels, each with its game settings (player plus AI brains).
            PreparePanel prepare = prepareGo.AddComponent<PreparePanel>();
            prepare.stageSettings = stageSettings;
            prepare.normalButton = new Sprite();
            prepare.selectedButton = new Sprite();
            prepare.easeLevelText = Part<Text>(prepareGo.transform, "EaseLevel");
            prepare.easeLevelDescription = new[] { "Easy", "Normal", "Hard" };
            prepare.buttons = new Button[3];
            for (int i = 0; i < 3; i++)
            {
                // The copy is per iteration; the lambdas capturing i directly would all read 3
                // after the loop and pass an out-of-range level.
                int level = i;
                prepare.buttons[i] = AddButton(prepareGo.transform, "EaseButton" + i, () => prepare.EaseLevelButtonPressed(level));
            }
            // The index matches the ease buttons: 0 is player vs WeakAI for 100 coins, 1 is vs
            // StrongAI for 200, and 2 is vs both for 300. GameSettingsAsset makes the losing
            // payouts 10, 20 and 30.
            prepare.gameSettings = new[]
            {
                GameSettingsAsset(100, GameSettings.GyroBrain.Player, GameSettings.GyroBrain.WeakAI),
                GameSettingsAsset(200, GameSettings.GyroBrain.Player, GameSettings.GyroBrain.StrongAI),
                GameSettingsAsset(300, GameSettings.GyroBrain.Player, GameSettings.GyroBrain.WeakAI, GameSettings.GyroBrain.StrongAI),
            };
            AddButton(prepareGo.transform, "StartButton", prepare.StartGame);
            AddButton(prepareGo.transform, "BackButton", prepareAnim.PopPanel);

            // Store: coin packs, a pack paid by a rewarded ad, the no-ads unlock and restore.
            StorePanel store = storeGo.AddComponent<StorePanel>();
            Transform storeT = storeGo.transform;
            store.coinsChangedEvent = coinsChanged;
            store.coinDataLoaders = new CoinDataLoader[3];
            for (int i = 0; i < 3; i++)
            {
                // The packs are i = 0: 500 coins, bonus 0, "$1.99", "coins_0"; i = 1: 2000 coins,
                // bonus 100, "$3.99"; i = 2: 4500 coins, bonus 200, "$5.99".
                store.coinDataLoaders[i] = MenuCoinPack(store, "CoinPack" + i, 500 * (i + 1) * (i + 1), 100 * i, "$" + (i * 2 + 1) + ".99", "coins_" + i);
            }
            // A null product id makes MenuCoinPack route this pack's click to OnAdsPackagePressed.
            // It is stored only as rewardedAdsButton, not among coinDataLoaders.
            store.rewardedAdsButton = MenuCoinPack(store, "AdPack", 60, 0, "Free", null).gameObject;
            store.noAdsLoader = Part<UnlockDataLoader>(storeT, "NoAds");
            store.noAdsLoader.data = ScriptableObject.CreateInstance<StoreUnlockData>();
            store.noAdsLoader.data.price = "$1.99";
            store.noAdsLoader.data.appleProductId = "no_ads";
            store.noAdsLoader.price = Part<Text>(store.noAdsLoader.transform, "Price");
            // The no-ads button calls store.UnlockNoAds. Its price text and unlocked marker are
            // children of the NoAds loader object.
            store.noAdsLoader.unlockButton = AddButton(store.noAdsLoader.transform, "NoAdsButton", store.UnlockNoAds);
            store.noAdsLoader.unlockedButtonBg = new Sprite();
            store.noAdsLoader.unlockedText = Child(store.noAdsLoader.transform, "Unlocked", false);
            AddButton(storeT, "RestoreButton", store.RestorePurchased);
            AddButton(storeT, "BackButton", openStore.storeAnimation.PopPanel);

            // Settings: sound and control type.
            settings.movePanel = Part<RectTransform>(settings.transform, "MovePanel");
            settings.soundIcon = new Sprite();
            settings.noSoundIcon = new Sprite();
            settings.rotateIcon = new Sprite();
            settings.padIcon = new Sprite();
            // AddButton returns the Button, and the panel keeps only its Image, the target for
            // swapping the icon sprites set above.
            settings.soundButton = AddButton(settings.movePanel, "SoundButton", settings.ToggleSound).image;
            settings.controlButton = AddButton(settings.movePanel, "ControlButton", settings.ToggleControlType).image;
            AddButton(settings.movePanel, "CloseSettingsButton", settings.Close);
        }

        /// <summary>Four gyros at rising prices (id "1" free), sharing blank high (menu) and low (battle) prefabs.</summary>
        internal static GyroDatabase GyroDatabaseAsset()
        {
            // One set of high and low gyro and monster assets is made per call, and all four
            // GyroInfo entries point at the same four objects.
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
            lowMonster.AddComponent<MonsterAttack>().attackEffects = Child(lowMonster.transform, "AttackEffects");

            GyroDatabase db = ScriptableObject.CreateInstance<GyroDatabase>();
            // Each index sets one gyro's fields. For example, i = 2 gives id "3", name "Gyro3",
            // price 800, TopSpeed 14, Weight 2, DragPower 0.2, MaxTorque 2 and all three grades
            // (Grade)2.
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
            // Stage ids are "1" to "3" at 0, 500 and 1200 coins. Each preview asset is named after
            // its id, as in "StageSmall2".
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
            // Integer division gives the losing payout, so 100 gives 10 and a winCoins under 10
            // gives 0.
            settings.loseCoins = winCoins / 10;
            for (int i = 0; i < brains.Length; i++)
            {
                // Entries are named from the enum and position, as in "Player 1" and "WeakAI 2".
                // Gyro ids follow position, so Battle's three brains use ids "1" to "3", all
                // present in the four-gyro database.
                settings.playerList.Add(new GameSettings.PlayerInfo { name = brains[i] + " " + (i + 1), brain = brains[i], gyroId = (i + 1).ToString() });
            }
            return settings;
        }

        /// <summary>The UI prefabs the Gyro scenes load: LoadingUI, PaymentMessage, GetCoinMessage, GetDailyCoinsDialog, HelpPage.</summary>
        internal static void RegisterGyroUIPrefabs(GameEvent coinsChanged)
        {
            // Each prefab is registered under a "UI/" path as its main component, not as its
            // GameObject.
            Engine.RegisterResource("UI/LoadingUI", Engine.NewAsset("LoadingUI").AddComponent<LoadingUI>());

            GameObject payment = Engine.NewAsset("PaymentMessage");
            PaymentMessage paymentMessage = payment.AddComponent<PaymentMessage>();
            paymentMessage.box = Part<RectTransform>(payment.transform, "Box");
            paymentMessage.icon = Part<Image>(paymentMessage.box, "Icon");
            paymentMessage.result = Part<Image>(paymentMessage.box, "Result");
            paymentMessage.iconSuccess = new Sprite();
            paymentMessage.iconFailure = new Sprite();
            paymentMessage.resultSuccess = new Sprite();
            paymentMessage.resultFailure = new Sprite();
            Engine.RegisterResource("UI/PaymentMessage", paymentMessage);

            GameObject coin = Engine.NewAsset("GetCoinMessage");
            GetCoinMessage coinMessage = coin.AddComponent<GetCoinMessage>();
            coinMessage.box = Part<RectTransform>(coin.transform, "Box");
            coinMessage.coinRect = Part<RectTransform>(coinMessage.box, "Coin");
            coinMessage.numberText = Part<Text>(coinMessage.box, "Number");
            coinMessage.numberText.gameObject.AddComponent<RectTransform>();
            Engine.RegisterResource("UI/GetCoinMessage", coinMessage);

            GameObject dialog = Engine.NewAsset("GetDailyCoinsDialog");
            // The PopupAnimation is added inline, and its CloseAnimated extension is the button's
            // listener. The onClick delegate's target is that popup instance.
            AddButton(dialog.transform, "CloseButton", dialog.AddComponent<PopupAnimation>().CloseAnimated);
            GetDailyCoinsDialog dailyCoins = dialog.AddComponent<GetDailyCoinsDialog>();
            dailyCoins.coinChangeEvent = coinsChanged;
            dailyCoins.remainTimes = Part<Text>(dialog.transform, "RemainTimes");
            dailyCoins.watchAdButton = AddButton(dialog.transform, "WatchAdButton", dailyCoins.RequestWatchingAd);
            Engine.RegisterResource("UI/GetDailyCoinsDialog", dailyCoins);

            // No listener is added to this prefab's TouchToContinue event here. Training's
            // scene-side HelpPage is the one whose event is wired.
            GameObject help = Engine.NewAsset("HelpPage");
            HelpPage helpPage = help.AddComponent<HelpPage>();
            helpPage.touchTips = Part<Image>(help.transform, "TouchTips");
            helpPage.touchTips.gameObject.AddComponent<TouchToContinue>();
            Engine.RegisterResource("UI/HelpPage", helpPage);
        }

        // PopupAnimation.Close(true) as a prefab's onClick with its argument: the delegate's target is the popup, so a clone calls its own.
        static void CloseAnimated(this PopupAnimation popup)
        {
            popup.Close(true);
        }

        // A store coin pack: its data, texts and the button that asks the store for it (a rewarded ad without a product id).
        static CoinDataLoader MenuCoinPack(StorePanel store, string name, int coins, int bonus, string price, string productId)
        {
            // The button is made with no handler because the listener below needs the button
            // itself, which exists only once AddButton returns.
            Button button = AddButton(store.transform, name, null);
            CoinDataLoader pack = button.gameObject.AddComponent<CoinDataLoader>();
            pack.data = ScriptableObject.CreateInstance<StoreCoinData>();
            pack.data.coins = coins;
            pack.data.bonus = bonus;
            pack.data.price = price;
            pack.data.appleProductId = productId;
            pack.coinNumber = Part<Text>(button.transform, "Coins");
            pack.bonusNumber = Part<Text>(button.transform, "Bonus");
            pack.priceText = Part<Text>(button.transform, "Price");
            button.onClick.AddListener(() =>
            {
                // Both store methods receive the pack button's object. A null product id (the ad
                // pack) picks the rewarded-ad path, and any other pack goes through
                // OnPackagePressed.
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
    }
}
