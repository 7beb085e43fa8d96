// The hub scene MAINUI: MagicDataMgr and every panel it references,
// as the scene file would hold them. Panels start hidden; one helper builds each panel. Art (sprites,
// materials, clips) is blank. HubFill then gives the remaining null engine references of the hub's
// components blank placeholders (a child object, or a component on a new child).
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// Add files MainUi under the "MAINUI" key. Keeping its bool result in a static readonly
        /// field makes the registration run during the class's static initialization. Nothing here
        /// reads the field.
        /// </summary>
        static readonly bool mainUiScene = Add("MAINUI", MainUi);

        /// <summary>
        /// The hub is built in dependency order: managers and the camera first, then the canvas
        /// panels, then the wiring that spans panels (coin texts, ad hide list, buttons), and
        /// HubFill last. HubFill only gives placeholders to fields that are still null, so any
        /// reference assigned after it would leave an unused blank child behind.
        /// </summary>
        static void MainUi()
        {
            // First, so its Awake (instance) comes before the others' (MyAdMgr reads it in Awake).
            MagicDataMgr mgr = Part<MagicDataMgr>(null, "MagicDataMgr");
            On<UIBackState>(mgr.gameObject);
            mgr.audioSource = On<AudioSource>(mgr.gameObject);
            // Two blank clips from HubArt, named AudioClip0 and AudioClip1.
            mgr.sounds = HubArt<AudioClip>(2);
            GameObject camera = Child(null, "Main Camera");
            // The MainCamera tag is what lets Camera.main find this camera.
            camera.tag = "MainCamera";
            On<Camera>(camera);
            // This Animator must exist before HubFunPanel runs, because that method reads it back
            // with GetComponent for fun.camAnim.
            On<Animator>(camera);
            Part<LoginSdkMgr>(null, "LoginSdkMgr");
            Part<NetworkMgr>(null, "NetworkMgr");
            AdState ads = Part<AdState>(null, "AdMgr");
            // MyAdMgr shares the AdMgr object with AdState. The AdState's hideObjs are filled in
            // further down, once the main screen and speed panel exist.
            On<MyAdMgr>(ads.gameObject);

            GameObject canvas = Child(null, "Canvas");
            // This goes before the sign, head, achievement, mail and login panels. Those look up
            // children of main by name with transform.Find, and a missing name would give null and
            // throw when they dereference it.
            GameObject main = HubMainUi(canvas, mgr);
            GameObject top = Child(canvas, "TopUI");
            // The toy scene hangs from the scene root, not the canvas. It must exist before
            // HubMyToyPanel and HubFunPanel, which both take it.
            ToyMgr toyMgr = HubToyScene();
            // The settings panel is only a hidden child with no script of its own.
            mgr.settingPanel = Child(canvas, "SettingPanel", false);
            mgr.signPanel = HubSignPanel(canvas, main);
            mgr.videoPanel = HubVideoPanel(canvas);
            mgr.toyShopPanel = Part<ToyShopMgr>(canvas, "ToyShopPanel", false);
            mgr.headPanel = HubHeadPanel(canvas, main);
            mgr.wallPaperPanel = Part<WallPaperPanel>(canvas, "WallPaperPanel", false);
            // Preview can only be made after the Part call above, because it hangs under the wall
            // paper panel's own object.
            mgr.wallPaperPanel.previewObj = Child(mgr.wallPaperPanel.gameObject, "Preview", false);
            mgr.myToyMgr = HubMyToyPanel(canvas, toyMgr);
            // Besides the fun panel, this also sets mgr.funJiayPanel and mgr.funKaoYanLiPanel. It
            // needs top, the camera's Animator and toyMgr to be ready first.
            mgr.speedPanel = HubFunPanel(canvas, main, top, camera, toyMgr, mgr);
            mgr.rewadCoinPanel = HubRewardCoinPanel(canvas);
            mgr.achievePanel = HubAchievePanel(canvas, main);
            mgr.luckyPanel = Part<LuckyPanel>(canvas, "LuckyPanel", false);
            mgr.detailRulePanel = Part<DetailRulePanel>(canvas, "DetailRulePanel", false);
            mgr.mailPanel = HubMailPanel(canvas, main);
            mgr.rewardPanel = HubRewardPanel(canvas);
            // The activity panel has to be built before the medal activity and the RuleButton,
            // which use its mainObj and rankObj.
            mgr.acitivityPanel = HubActivityPanel(canvas);
            mgr.confimRewaPanel = Part<ConfirmRewardPanel>(canvas, "ConfirmRewardPanel", false);
            mgr.confirmJifenPanel = Part<ConfirmJifenPanel>(canvas, "ConfirmJifenPanel", false);
            // Each confirm panel gets two buttons, bound straight to its own methods: the reward
            // panel gets ad coins and close, the points panel gets confirm and cancel.
            AddButton(mgr.confimRewaPanel.gameObject, "AdCoinOfferButton", mgr.confimRewaPanel.GetAdCoin);
            AddButton(mgr.confirmJifenPanel.gameObject, "ConfirmButton", mgr.confirmJifenPanel.Confirm);
            AddButton(mgr.confimRewaPanel.gameObject, "RewardCloseButton", mgr.confimRewaPanel.Close);
            AddButton(mgr.confirmJifenPanel.gameObject, "CancelButton", mgr.confirmJifenPanel.Close);
            mgr.loginpanel = HubLoginPanel(canvas, main);
            mgr.tipMsgMgr = Part<TipMsgMgr>(canvas, "TipMsg", false);
            On<Animator>(mgr.tipMsgMgr.gameObject);
            // The Animator is added first and then read back, so amator points at that same
            // component before AddClipEvent is called on it.
            mgr.tipMsgMgr.amator = mgr.tipMsgMgr.GetComponent<Animator>();
            mgr.tipMsgMgr.amator.AddClipEvent("uitip", "HideMgs");
            AlertText alert = Part<AlertText>(canvas, "AlertText");
            GameObject alertBox = Child(alert.gameObject, "Alert", false);
            // The two AlertText fields are given by name as strings, so the compiler will not
            // catch a rename on AlertText. Text lives under the hidden Alert box, not directly on
            // AlertText.
            SetField(alert, "GameObjectParent", alertBox);
            SetField(alert, "TextAlert", Part<Text>(alertBox, "Text"));
            // The prize progress starts in state 0: its three state objects hidden.
            CompetitionProgress progress = Part<CompetitionProgress>(canvas, "CompetitionProgress");
            // The three objects are named State0, State1 and State2. Indexes 0 to 2 map to
            // GameObjectState1 to GameObjectState3.
            GameObject[] states = HubObjs(progress.gameObject, "State", 3, false);
            progress.GameObjectState1 = states[0];
            progress.GameObjectState2 = states[1];
            progress.GameObjectState3 = states[2];
            // On the activity page: the weekly medals are counted when it first opens, once last week's rank is in.
            MedalActivity medals = Part<MedalActivity>(mgr.acitivityPanel.mainObj, "MedalActivity");
            // Ten hidden children, Medal0 to Medal9.
            medals.GameObjectMedalUI = HubObjs(medals.gameObject, "Medal", 10, false);

            // Three coin labels: the main screen's Coin (made in HubMainUi and found here by
            // name), plus a Coin created here under TopUI and another under the fun panel.
            mgr.coinTexts = new[] { main.transform.Find("Coin").GetComponent<Text>(), Part<Text>(top, "Coin"), Part<Text>(mgr.speedPanel.gameObject, "Coin") };
            mgr.pointTexts = new[] { main.transform.Find("Point").GetComponent<Text>() };
            // Shown only while the ad service is on: the ad coins button and the speed game's double coins.
            ads.hideObjs = new[] { main.transform.Find("AdCoinButton").gameObject, mgr.speedPanel.showAgainObj.transform.Find("DoubleCoins").gameObject };
            // Buttons opening panels whose scripts sleep while hidden: lucky, achievements, the two rule pages.
            AddButton(main, "LuckyButton", () => mgr.luckyPanel.ShowLuckypanel(true));
            AddButton(main, "AchieveButton", () => mgr.achievePanel.ShowAcievepanel(true));
            AddButton(mgr.acitivityPanel.rankObj, "RuleButton", () => mgr.detailRulePanel.ShowDetailRulePanel(true));
            AddButton(mgr.rewardPanel.gameObject, "RuleButtonOther", () => mgr.detailRulePanel.ShowDetailRulePanelOther(true));
            // Mail, the activity and its rank page, the prize page (from the profile): each with its back state.
            // Mail and activity first ask for last week's rank (the activity also this week's list and the prize).
            AddButton(main, "MailButton", () =>
            {
                // The rank request is sent before the panel is shown, in the same click.
                NetworkMgr.netMgr.UpdateLastWeekRankUI();
                mgr.mailPanel.ShowMailPanel(true);
            });
            AddButton(main, "ActivityButton", () =>
            {
                NetworkMgr.netMgr.UpdateLastWeekRankUI();
                NetworkMgr.netMgr.UpdateRankListUI();
                NetworkMgr.netMgr.SendRewardInfo();
                mgr.acitivityPanel.ShowAcitivityPanel(true);
            });
            // The rank page opens from inside the activity's main page. The prize page opens from
            // the profile (head) panel.
            AddButton(mgr.acitivityPanel.mainObj, "RankButton", () => mgr.acitivityPanel.ShowRankInfo(true));
            AddButton(mgr.headPanel.gameObject, "PrizeButton", () => mgr.rewardPanel.ShowRewardPanel(true));
            // Runs once every explicit reference above is set, so HubFill only adds placeholders
            // where nothing was wired.
            HubFill();
        }

        // The main screen: coins, points, the head, red dots, the login state and the ad coins button.
        static GameObject HubMainUi(GameObject canvas, MagicDataMgr mgr)
        {
            // These child names are the ones the other builders look up with transform.Find: Coin,
            // Point, MainHead, AdCoinButton, the three red dots, NotLoggedIn and LoggedIn.
            // Renaming one here breaks those lookups.
            GameObject main = Child(canvas, "MainUI");
            Part<Text>(main, "Coin");
            Part<Text>(main, "Point");
            Part<Image>(main, "MainHead");
            Child(main, "AdCoinButton");
            foreach (string dot in new[] { "SignRedPoint", "MailRedPoint", "AchieveRedPoint" })
            {
                // The red dots start hidden.
                Child(main, dot, false);
            }
            Child(main, "NotLoggedIn");
            MyTest battle = Part<MyTest>(main, "BattleEntry");
            // The battle button calls LoadBattleLevel on the BattleEntry script with the fixed
            // name "TuoLuo".
            AddButton(main, "BattleButton", () => battle.LoadBattleLevel("TuoLuo"));
            // LoggedIn starts hidden and holds UserName. HubLoginPanel finds that Text with
            // GetComponentInChildren, so another Text placed earlier under LoggedIn would be
            // picked instead.
            Part<Text>(Child(main, "LoggedIn", false), "UserName");
            return main;
        }

        // The seven-day sign-in (Jungle_DailyCheck on an always active object: its red dot is set at start).
        static GameObject HubSignPanel(GameObject canvas, GameObject main)
        {
            GameObject panel = Child(canvas, "SignPanel", false);
            // DailyCheck hangs from the canvas, not from the hidden SignPanel, while its day
            // images (Day0 to Day6) are inside the panel.
            Jungle_DailyCheck check = Part<Jungle_DailyCheck>(canvas, "DailyCheck");
            check.signImgs = HubMany<Image>(panel, "Day", 7);
            check.signSprites = HubArt<Sprite>(2);
            check.qiandaoAnims = new GameObject[7];
            for (int i = 0; i < 7; i++)
            {
                // Each day image gets a hidden SignAnim child, so signImgs and qiandaoAnims line
                // up by index 0 to 6.
                check.qiandaoAnims[i] = Child(check.signImgs[i].gameObject, "SignAnim", false);
            }
            check.redPoint = main.transform.Find("SignRedPoint").gameObject;
            for (int i = 0; i < 7; i++)
            {
                // The index is copied so that each lambda captures its own value. Capturing the
                // for variable i would share one variable, and every button would pass 7, its
                // value after the loop.
                int day = i;
                AddButton(check.signImgs[i].gameObject, "SignButton" + i, () => check.OnBtnGetRewordClick(day));
            }
            // TopDays sits under the last day's image (index 6).
            Part<RewardItemCheck>(check.signImgs[6].gameObject, "TopDays");
            return panel;
        }

        static VideoPlayMgr HubVideoPanel(GameObject canvas)
        {
            VideoPlayMgr video = Part<VideoPlayMgr>(canvas, "VideoPanel", false);
            // Two tab sprites for three tabs (Tab0 to Tab2), each tab paired with a visible list
            // (List0 to List2).
            video.btnSpris = HubArt<Sprite>(2);
            video.btnImgs = HubMany<Image>(video.gameObject, "Tab", 3);
            video.videoList = HubObjs(video.gameObject, "List", 3);
            return video;
        }

        static HeadPanel HubHeadPanel(GameObject canvas, GameObject main)
        {
            HeadPanel head = Part<HeadPanel>(canvas, "HeadPanel", false);
            // Six head sprites, matching the six Head0 to Head5 objects under the hidden
            // ChangeHead parent.
            head.touxiangSprs = HubArt<Sprite>(6);
            head.MainHead = main.transform.Find("MainHead").GetComponent<Image>();
            head.headParent = Child(head.gameObject, "ChangeHead", false);
            head.headObjs = HubObjs(head.headParent, "Head", 6);
            return head;
        }

        static LoginPanel HubLoginPanel(GameObject canvas, GameObject main)
        {
            LoginPanel login = Part<LoginPanel>(canvas, "LoginPanel", false);
            login.weiDengluObj = main.transform.Find("NotLoggedIn").gameObject;
            login.dengluObj = main.transform.Find("LoggedIn").gameObject;
            // UserName is the Text that HubMainUi put under LoggedIn.
            login.userName = login.dengluObj.GetComponentInChildren<Text>();
            login.waitingLoging = Child(login.gameObject, "Waiting", false);
            // The close button calls ShowLoginPanel(false).
            AddButton(login.gameObject, "LoginCloseButton", () => login.ShowLoginPanel(false));
            return login;
        }

        // The toys' 3D scene (ToyMgr): the player's top, desks and launchers; the aim game uses it too.
        static ToyMgr HubToyScene()
        {
            ToyMgr toy = Part<ToyMgr>(null, "ToyScene");
            toy.allModel = Child(toy.gameObject, "AllModel", false);
            GameObject myToy = Child(toy.allModel, "MyToy");
            // curToyMaterila is the SkinnedMeshRenderer on MyToy/ToyMesh. HubKaoYanLi climbs to
            // its parent to reach MyToy.
            toy.curToyMaterila = Part<SkinnedMeshRenderer>(myToy, "ToyMesh");
            toy.toyModels = HubArt<Material>(15);
            // Fifteen materials pair with the names "Top 1" to "Top 15", as given by HubNames.
            toy.toyNames = HubNames("Top", 15);
            toy.deskModels = HubObjs(Child(toy.allModel, "Desks"), "Desk", 5);
            toy.deskNames = HubNames("Desk", 5);
            // Five hidden launchers, Gun0 to Gun4, each given its own Animator below.
            toy.fasheqiModels = HubObjs(Child(toy.allModel, "Guns"), "Gun", 5, false);
            foreach (GameObject gun in toy.fasheqiModels)
            {
                On<Animator>(gun);
            }
            toy.gunNames = HubNames("Launcher", 5);
            toy.showGunObjs = Child(toy.allModel, "ShowGun", false);
            toy.showRotateGunObjs = HubObjs(toy.showGunObjs, "Gun", 5);
            foreach (GameObject gun in toy.showRotateGunObjs)
            {
                RotateGun turn = On<RotateGun>(gun);
                // Each display launcher turns itself: its RotateGun targets its own transform and
                // uses the Animator added to the same object.
                turn.target = gun.transform;
                turn.animto = On<Animator>(gun);
            }
            toy.fireAnim = Part<Animator>(toy.allModel, "FireAnim", false);
            foreach (string effect in new[] { "fireEffect1", "fireEffect2", "deskEffect" })
            {
                // Type.GetField with only a name finds public fields. Each string must match a
                // public ToyMgr field exactly, or GetField returns null and SetValue throws.
                typeof(ToyMgr).GetField(effect).SetValue(toy, Child(toy.allModel, effect, false));
            }
            return toy;
        }

        // My toys: tabs for tops, desks and launchers; each button has a lock and an in-use mark.
        static MyToyMgr HubMyToyPanel(GameObject canvas, ToyMgr toy)
        {
            MyToyMgr my = Part<MyToyMgr>(canvas, "MyToyPanel", false);
            my.toyMgr = toy;
            my.pages = HubObjs(my.gameObject, "Page", 3);
            my.tabImgs = HubMany<Image>(my.gameObject, "Tab", 3);
            my.tabSprites = HubArt<Sprite>(2);
            // One ToyBtnState on the panel is stored both on the toy manager and locally.
            ToyBtnState state = toy.toyBtnState = On<ToyBtnState>(my.gameObject);
            // The button counts (15 tops, 5 desks, 5 launchers) match the counts in HubToyScene.
            // Each button gets a hidden Lock and a hidden InUse child.
            GameObject[] buttons = HubObjs(my.pages[0], "Top", 15);
            state.toyLocks = HubEach(buttons, "Lock");
            state.toyUses = HubEach(buttons, "InUse");
            buttons = HubObjs(my.pages[1], "Desk", 5);
            state.deskLocks = HubEach(buttons, "Lock");
            state.deskUses = HubEach(buttons, "InUse");
            buttons = HubObjs(my.pages[2], "Launcher", 5);
            state.gunLocks = HubEach(buttons, "Lock");
            state.gunUses = HubEach(buttons, "InUse");
            return my;
        }

        // The fun panel (SPeedGunPanel): its menu, the speed game, the spinner and the aim game.
        static SPeedGunPanel HubFunPanel(GameObject canvas, GameObject main, GameObject top, GameObject camera, ToyMgr toy, MagicDataMgr mgr)
        {
            SPeedGunPanel fun = Part<SPeedGunPanel>(canvas, "FunPanel", false);
            fun.mainUIObj = main;
            fun.topUiObj = top;
            fun.mainObj = Child(fun.gameObject, "FunMain");
            fun.lockObk = Child(fun.mainObj, "MovieLock");
            fun.dituImg = Part<Image>(fun.gameObject, "Map");
            // This reads the Animator that MainUi added to the camera. It would be null if that
            // line moved after this call.
            fun.camAnim = camera.GetComponent<Animator>();
            fun.speedObj = Child(fun.gameObject, "SpeedGame", false);
            fun.phoneMgr = On<ShakePhone>(fun.speedObj);
            fun.speedModelObj = Child(fun.gameObject, "SpeedModel", false);
            foreach (string hidden in new[] { "daojiShiObj", "showAgainObj", "tipObj", "xinshouObj", "otherObj" })
            {
                // These names must match public SPeedGunPanel fields, as with the ToyMgr effects.
                // Each becomes a hidden child of the speed game.
                typeof(SPeedGunPanel).GetField(hidden).SetValue(fun, Child(fun.speedObj, hidden, false));
            }
            // DoubleCoins is visible inside the hidden showAgainObj. MainUi finds it by name for
            // the ad hide list.
            Child(fun.showAgainObj, "DoubleCoins");
            fun.countTxt = Part<Text>(fun.daojiShiObj, "Count");
            mgr.funJiayPanel = HubJieYa(fun);
            mgr.funKaoYanLiPanel = HubKaoYanLi(fun, toy);
            return fun;
        }

        // The spinner game (FunJieYaPanel, SpinnerControl) and its toy collection (FunJieYaAllToys).
        static FunJieYaPanel HubJieYa(SPeedGunPanel fun)
        {
            FunJieYaPanel panel = Part<FunJieYaPanel>(fun.gameObject, "FunJieYa");
            panel.funHideobj = fun.mainObj;
            panel.funJieYaObj = Child(panel.gameObject, "JieYaView", false);
            panel.otherMOdel = Child(panel.gameObject, "TrainerModel");
            panel.ligghtObj = Child(panel.gameObject, "Light");
            SpinnerControl spinner = Part<SpinnerControl>(panel.gameObject, "Spinner", false);
            panel.jieModel = spinner.gameObject;
            // The spinner's Rigidbody2D gets an angular drag of 0.5 so its spin slows down. The
            // speed coefficient is 1 and the spin limit is 5.
            On<Rigidbody2D>(spinner.gameObject).angularDrag = 0.5f;
            spinner.speedCoef = 1f;
            spinner.maxSpins = 5;
            spinner.rotateSpiner = On<RotateSpinner>(spinner.gameObject);
            GameObject model = Child(spinner.gameObject, "Model");
            spinner.rotateSpiner.target = model.transform;
            // FidgetSound is the AudioSource on the spinner object itself.
            On<SoundController>(spinner.gameObject).FidgetSound = On<AudioSource>(spinner.gameObject);
            GameObject view = panel.funJieYaObj;
            spinner.EndSpinningButton = Child(view, "EndSpinningButton", false);
            // Both restart buttons sit inside the hidden EndSpinningButton object and differ only
            // in the flag passed to ReStartGame.
            AddButton(spinner.EndSpinningButton, "RestartAdButton", () => spinner.ReStartGame(true));
            AddButton(spinner.EndSpinningButton, "RestartButton", () => spinner.ReStartGame(false));
            AddButton(view, "ChangeModelButton", panel.ChangeModel);
            spinner.finishText = Child(view, "FinishText", false);
            // swipeLeftText holds the GameObject of the SwipesLeft Text, not the Text component.
            spinner.swipeLeftText = Part<Text>(view, "SwipesLeft").gameObject;
            spinner.effectObj = Child(spinner.gameObject, "Effect", false);

            FunJieYaAllToys all = Part<FunJieYaAllToys>(view, "AllToys", false);
            panel.ChangeYaModel = all.gameObject;
            panel.funJieYaAllToys = all;
            all.parenets = new Transform[3];
            for (int i = 0; i < 3; i++)
            {
                all.parenets[i] = Child(all.gameObject, "Row" + i).transform;
            }
            // The cell asset is a template: it has an Image and a Button on its root, and children
            // image, Button and coin, with coin holding Text and btn.
            GameObject cell = Engine.NewAsset("ToyCell");
            On<Image>(cell);
            On<Button>(cell);
            Part<Image>(cell, "image");
            Part<Image>(cell, "Button");
            GameObject coin = Child(cell, "coin");
            Part<Text>(coin, "Text");
            Part<Button>(coin, "btn");
            all.childPrefab = cell;
            // There are 25 toy sprites and 25 model assets named JieYaToy0 to JieYaToy24, aligned
            // by index.
            all.toyImgs = HubArt<Sprite>(25);
            all.shiyongStateImgs = HubArt<Sprite>(3);
            all.curUseImgs = HubArt<Sprite>(2);
            all.modelObjs = new GameObject[25];
            for (int i = 0; i < 25; i++)
            {
                all.modelObjs[i] = Engine.NewAsset("JieYaToy" + i);
            }
            all.modelParent = model.transform;
            // The seven hidden ToyEffect objects under Model are copied from the array into a
            // List.
            all.toyEffects = new List<GameObject>(HubObjs(model, "ToyEffect", 7, false));
            return panel;
        }

        // The aim game: FunKaoYanLiPanel, FunKaoYanLiMgr, the slider (Test_Slider) and the shot (TestKaoyanli).
        static FunKaoYanLiPanel HubKaoYanLi(SPeedGunPanel fun, ToyMgr toy)
        {
            FunKaoYanLiPanel panel = Part<FunKaoYanLiPanel>(fun.gameObject, "FunKaoYanLi");
            panel.funHideobj = fun.mainObj;
            panel.funKaoYanLiObj = Child(panel.gameObject, "KaoYanLiView", false);
            FunKaoYanLiMgr game = panel.funKaoYanlmgr = On<FunKaoYanLiMgr>(panel.funKaoYanLiObj);
            game.toyModels = HubArt<Material>(15);
            game.modelObj = Child(panel.funKaoYanLiObj, "Model", false);
            // This is MyToy, the parent of the ToyMesh renderer. The line below finds Desks under
            // AllModel by the name HubToyScene gave it.
            game.myTuoluoObj = toy.curToyMaterila.transform.parent.gameObject;
            game.myDeskObj = toy.allModel.transform.Find("Desks").gameObject;
            game.guangSliderMgr = Part<Test_Slider>(panel.funKaoYanLiObj, "Slider");
            game.guangSliderMgr.yanseObjs = HubObjs(game.guangSliderMgr.gameObject, "Zone", 5, false);
            game.guangSliderMgr.moveRay = Child(game.guangSliderMgr.gameObject, "MoveRay").transform;
            // The YanLiMove script and the slider share the same MoveRay transform.
            Part<FunYanLiMove>(game.modelObj, "YanLiMove").moveRay = game.guangSliderMgr.moveRay;
            TestKaoyanli shot = game.kaoYanLiAnimMgr = Part<TestKaoyanli>(game.modelObj, "Shooter");
            shot.targetPoss = new Vector3[5];
            for (int i = 0; i < 5; i++)
            {
                // The targets lie in a row at z 5 with x = i - 2. For example, i = 0 gives (-2, 0,
                // 5) and i = 4 gives (2, 0, 5).
                shot.targetPoss[i] = new Vector3(i - 2, 0f, 5f);
            }
            shot.successObj = Child(panel.funKaoYanLiObj, "Success", false);
            shot.failObj = Child(panel.funKaoYanLiObj, "Fail", false);
            shot.effectHuohua = Child(shot.gameObject, "Sparks", false);
            // The result panels' buttons close their panel and settle the round (a new one starts).
            AddButton(shot.successObj, "AimAdCoins", () => game.SuccessGame(true), true);
            AddButton(shot.successObj, "AimCoins", () => game.SuccessGame(false), true);
            AddButton(shot.failObj, "AimAgain", game.FailAgainGame, true);
            return panel;
        }

        // Ad coins: 5 a day with a countdown (CountTime on an always active object keeps counting).
        static RewardCoinPanel HubRewardCoinPanel(GameObject canvas)
        {
            RewardCoinPanel panel = Part<RewardCoinPanel>(canvas, "RewardCoinPanel", false);
            // CountTime hangs from the canvas, not from the hidden panel. The Time text lives
            // under the hidden Countdown object.
            panel.countThisTime = Part<CountTime>(canvas, "RewardCoinCountTime");
            panel.numText = Part<Text>(panel.gameObject, "Num");
            panel.daojishiObj = Child(panel.gameObject, "Countdown", false);
            AddButton(panel.gameObject, "GetAdCoinButton", panel.BtnCoin);
            panel.timeText = Part<Text>(panel.daojishiObj, "Time");
            return panel;
        }

        // Achievements: a few entries counting saved values, cards made from the stack's template.
        static AchievePanel HubAchievePanel(GameObject canvas, GameObject main)
        {
            AchievePanel panel = Part<AchievePanel>(canvas, "AchievePanel", false);
            panel.redPoint = main.transform.Find("AchieveRedPoint").gameObject;
            panel.stack = Part<AchievenmentStack>(panel.gameObject, "Stack");
            // Adding a RectTransform to a new child turns its Transform into a RectTransform. That
            // is the single stack panel.
            panel.stack.StackPanels = new[] { (RectTransform)Child(panel.stack.gameObject, "Content").AddComponent(typeof(RectTransform)) };
            GameObject card = Engine.NewAsset("AchievementCard");
            // Each card's own claim button (`press ClaimButton N` for the Nth card).
            AddButton(card, "ClaimButton", On<UIAchievement>(card).GetReward);
            panel.stack.AchievementTemplate = card;
            panel.achievements = new[]
            {
                HubAchievement("funmaxjieya", "Spin the spinner {0} turns", 10, 10, 50),
                HubAchievement("myScore", "Reach speed {0}", 1000, 1000, 80),
                HubAchievement("signNum", "Sign in {0} days", 1, 0, 30),
            };
            return panel;
        }

        static AchievementInfromation HubAchievement(string key, string text, int count, int add, int coin)
        {
            // Each entry gets a fresh blank Sprite as its icon.
            return new AchievementInfromation { Key = key, Description = text, achivementCount = count, addNum = add, RewardCoin = coin, Icon = new Sprite() };
        }

        static MailPanel HubMailPanel(GameObject canvas, GameObject main)
        {
            MailPanel mail = Part<MailPanel>(canvas, "MailPanel", false);
            mail.redPoint = main.transform.Find("MailRedPoint").gameObject;
            mail.detailParent = Child(mail.gameObject, "Detail", false);
            // Three hidden Type and three hidden Content objects under the hidden Detail parent,
            // aligned by index.
            mail.typeObjs = HubObjs(mail.detailParent, "Type", 3, false);
            mail.contentObjs = HubObjs(mail.detailParent, "Content", 3, false);
            return mail;
        }

        // The prize winner's address form (AddAddress shares the reward panel's input fields).
        static RewardPanel HubRewardPanel(GameObject canvas)
        {
            RewardPanel reward = Part<RewardPanel>(canvas, "RewardPanel", false);
            reward.befroreAdress = Child(reward.gameObject, "Form");
            reward.afterAdress = Child(reward.gameObject, "Sent", false);
            AddAddress form = On<AddAddress>(reward.befroreAdress);
            form.rewardPanel = reward;
            // Chained assignment: the form and the reward panel hold the very same InputField for
            // name, phone and address.
            form.inputName = reward.inputName = Part<InputField>(reward.befroreAdress, "Name");
            form.inputTEL = reward.inputTel = Part<InputField>(reward.befroreAdress, "Tel");
            form.inputAddress = reward.inputAddress = Part<InputField>(reward.befroreAdress, "Address");
            return reward;
        }

        // The weekly activity: main page and rank page with its rows (RankInfoItem prefab).
        static AcitivityPanel HubActivityPanel(GameObject canvas)
        {
            AcitivityPanel act = Part<AcitivityPanel>(canvas, "AcitivityPanel", false);
            act.mainObj = Child(act.gameObject, "Main");
            act.rankObj = Child(act.gameObject, "Rank", false);
            // Rank rows go under List on the hidden rank page. The main page shows two RawImages,
            // Winner0 and Winner1.
            act.parent = Child(act.rankObj, "List").transform;
            act.rawImgs = HubMany<RawImage>(act.mainObj, "Winner", 2);
            // The RankItem template carries RankInfoItem with 3 rank sprites and two 2-sprite
            // sets.
            GameObject row = Engine.NewAsset("RankItem");
            RankInfoItem item = On<RankInfoItem>(row);
            item.rankSps = HubArt<Sprite>(3);
            item.pointDiSps = HubArt<Sprite>(2);
            item.diSps = HubArt<Sprite>(2);
            act.childPrefab = row;
            return act;
        }

        // ---- helpers ----

        static GameObject[] HubObjs(GameObject parent, string name, int n, bool active = true)
        {
            // Names run from 0 with no separator, and all objects get the same active flag. For
            // example, ("Desk", 5) gives Desk0 to Desk4, and n = 0 gives an empty array.
            GameObject[] objs = new GameObject[n];
            for (int i = 0; i < n; i++)
            {
                objs[i] = Child(parent, name + i, active);
            }
            return objs;
        }

        static T[] HubMany<T>(GameObject parent, string name, int n) where T : Component
        {
            T[] many = new T[n];
            for (int i = 0; i < n; i++)
            {
                // As in HubObjs, the names are name + index from 0, each holding a component of
                // type T.
                many[i] = Part<T>(parent, name + i);
            }
            return many;
        }

        // A hidden child of that name under each object.
        static GameObject[] HubEach(GameObject[] parents, string name)
        {
            // ConvertAll keeps the order and length of parents, so lock and in-use arrays line up
            // with the buttons.
            return Array.ConvertAll(parents, p => Child(p, name, false));
        }

        static T[] HubArt<T>(int n) where T : UnityEngine.Object, new()
        {
            T[] art = new T[n];
            for (int i = 0; i < n; i++)
            {
                // The new() constraint requires a public parameterless constructor.
                // HubArt<Sprite>(2) gives Sprite0 and Sprite1.
                art[i] = new T { name = typeof(T).Name + i };
            }
            return art;
        }

        static string[] HubNames(string name, int n)
        {
            string[] names = new string[n];
            for (int i = 0; i < n; i++)
            {
                // Display names count from 1 with a space, unlike object names. ("Desk", 5) gives
                // "Desk 1" to "Desk 5".
                names[i] = name + " " + (i + 1);
            }
            return names;
        }

        // Blank placeholders for the still null engine references (and array entries) of the hub's components.
        static void HubFill()
        {
            // The loop works on a copy of made because HubBlank adds components while it runs.
            // Components created here are not themselves filled.
            foreach (Component c in made.ToArray())
            {
                // The walk climbs base types and stops at the first one in GameObject's assembly.
                // Every component reaches Component there, so BaseType never runs out first.
                for (Type t = c.GetType(); t.Assembly != typeof(GameObject).Assembly; t = t.BaseType)
                {
                    // DeclaredOnly visits each field at the level that declares it, so inherited
                    // fields are not handled twice.
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        // Only public fields and fields marked SerializeField are filled; other
                        // private fields are left as they are.
                        if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null)
                        {
                            continue;
                        }
                        // Existing arrays of reference types have their null entries filled.
                        // Value-type arrays such as targetPoss are skipped. A null array field
                        // goes to the else branch, where HubBlank returns null for it.
                        if (f.FieldType.IsArray && f.GetValue(c) is Array array && !f.FieldType.GetElementType().IsValueType)
                        {
                            for (int i = 0; i < array.Length; i++)
                            {
                                // An entry is named after its field and index. For example, a null
                                // entry 0 of qiandaoAnims would become a child named
                                // qiandaoAnims0.
                                array.SetValue(array.GetValue(i) ?? HubBlank(f.FieldType.GetElementType(), c.gameObject, f.Name + i), i);
                            }
                        }
                        else if (f.GetValue(c) == null)
                        {
                            // Fields that are already set keep their values. When HubBlank returns
                            // null, as for strings, script types or lists, the field simply stays
                            // null.
                            f.SetValue(c, HubBlank(f.FieldType, c.gameObject, f.Name));
                        }
                    }
                }
            }
        }

        static object HubBlank(Type type, GameObject owner, string name)
        {
            // Only engine types from GameObject's assembly that derive from UnityEngine.Object get
            // a blank. Script types and types from other assemblies return null.
            if (type.Assembly != typeof(GameObject).Assembly || !typeof(UnityEngine.Object).IsAssignableFrom(type))
            {
                return null;
            }
            if (type == typeof(GameObject))
            {
                return Child(owner, name);
            }
            // Transform is checked before Component: it is a Component too, but it comes with
            // every new child rather than being added.
            if (type == typeof(Transform))
            {
                return Child(owner, name).transform;
            }
            if (typeof(Component).IsAssignableFrom(type))
            {
                // Any other component goes on a new child named after the field, not on the owner
                // itself.
                return Child(owner, name).AddComponent(type);
            }
            // Assets without a parameterless constructor are left null. The rest are created and
            // named after the field.
            if (type.GetConstructor(Type.EmptyTypes) == null)
            {
                return null;
            }
            UnityEngine.Object blank = (UnityEngine.Object)Activator.CreateInstance(type);
            blank.name = name;
            return blank;
        }
    }
}
