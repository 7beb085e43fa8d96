// The hub scene MAINUI (DESIGN 4.4; jobs H1-H12, N1-N6): MagicDataMgr and every panel it references,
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
        static readonly bool mainUiScene = Add("MAINUI", MainUi);

        // The hub components made by this builder (HubFill walks them).
        static List<Component> hubMade;

        static void MainUi()
        {
            hubMade = new List<Component>();
            // First, so its Awake (instance) comes before the others' (MyAdMgr reads it in Awake).
            MagicDataMgr mgr = HubNew<MagicDataMgr>(null, "MagicDataMgr");
            HubOn<UIBackState>(mgr.gameObject);
            mgr.audioSource = HubOn<AudioSource>(mgr.gameObject);
            mgr.sounds = HubArt<AudioClip>(2);
            GameObject camera = HubObj(null, "Main Camera");
            camera.tag = "MainCamera";
            HubOn<Camera>(camera);
            HubOn<Animator>(camera);
            HubNew<LoginSdkMgr>(null, "LoginSdkMgr");
            HubNew<NetworkMgr>(null, "NetworkMgr");
            AdState ads = HubNew<AdState>(null, "AdMgr");
            HubOn<MyAdMgr>(ads.gameObject);

            GameObject canvas = HubObj(null, "Canvas");
            GameObject main = HubMainUi(canvas, mgr);
            GameObject top = HubObj(canvas, "TopUI");
            ToyMgr toyMgr = HubToyScene();
            mgr.settingPanel = HubObj(canvas, "SettingPanel", false);
            mgr.signPanel = HubSignPanel(canvas, main);
            mgr.videoPanel = HubVideoPanel(canvas);
            mgr.toyShopPanel = HubNew<ToyShopMgr>(canvas, "ToyShopPanel", false);
            mgr.headPanel = HubHeadPanel(canvas, main);
            mgr.wallPaperPanel = HubNew<WallPaperPanel>(canvas, "WallPaperPanel", false);
            mgr.wallPaperPanel.previewObj = HubObj(mgr.wallPaperPanel.gameObject, "Preview", false);
            mgr.myToyMgr = HubMyToyPanel(canvas, toyMgr);
            mgr.speedPanel = HubFunPanel(canvas, main, top, camera, toyMgr, mgr);
            mgr.rewadCoinPanel = HubRewardCoinPanel(canvas);
            mgr.achievePanel = HubAchievePanel(canvas, main);
            mgr.luckyPanel = HubNew<LuckyPanel>(canvas, "LuckyPanel", false);
            mgr.detailRulePanel = HubNew<DetailRulePanel>(canvas, "DetailRulePanel", false);
            mgr.mailPanel = HubMailPanel(canvas, main);
            mgr.rewardPanel = HubRewardPanel(canvas);
            mgr.acitivityPanel = HubActivityPanel(canvas);
            mgr.confimRewaPanel = HubNew<ConfirmRewardPanel>(canvas, "ConfirmRewardPanel", false);
            mgr.confirmJifenPanel = HubNew<ConfirmJifenPanel>(canvas, "ConfirmJifenPanel", false);
            HubButton(mgr.confimRewaPanel.gameObject, "AdCoinOfferButton", mgr.confimRewaPanel.GetAdCoin);
            HubButton(mgr.confirmJifenPanel.gameObject, "ConfirmButton", mgr.confirmJifenPanel.Confirm);
            mgr.loginpanel = HubLoginPanel(canvas, main);
            mgr.tipMsgMgr = HubNew<TipMsgMgr>(canvas, "TipMsg", false);
            HubOn<Animator>(mgr.tipMsgMgr.gameObject);
            mgr.tipMsgMgr.amator = mgr.tipMsgMgr.GetComponent<Animator>();
            mgr.tipMsgMgr.amator.AddClipEvent("uitip", "HideMgs");
            AlertText alert = HubNew<AlertText>(canvas, "AlertText");
            GameObject alertBox = HubObj(alert.gameObject, "Alert", false);
            HubSet(alert, "GameObjectParent", alertBox);
            HubSet(alert, "TextAlert", HubNew<Text>(alertBox, "Text"));
            // The prize progress starts in state 0: its three state objects hidden.
            CompetitionProgress progress = HubNew<CompetitionProgress>(canvas, "CompetitionProgress");
            GameObject[] states = HubObjs(progress.gameObject, "State", 3, false);
            progress.GameObjectState1 = states[0];
            progress.GameObjectState2 = states[1];
            progress.GameObjectState3 = states[2];
            // On the activity page: the weekly medals are counted when it first opens, once last week's rank is in.
            MedalActivity medals = HubNew<MedalActivity>(mgr.acitivityPanel.mainObj, "MedalActivity");
            medals.GameObjectMedalUI = HubObjs(medals.gameObject, "Medal", 10, false);

            mgr.coinTexts = new[] { main.transform.Find("Coin").GetComponent<Text>(), HubNew<Text>(top, "Coin"), HubNew<Text>(mgr.speedPanel.gameObject, "Coin") };
            mgr.pointTexts = new[] { main.transform.Find("Point").GetComponent<Text>() };
            // Shown only while the ad service is on: the ad coins button and the speed game's double coins.
            ads.hideObjs = new[] { main.transform.Find("AdCoinButton").gameObject, mgr.speedPanel.showAgainObj.transform.Find("DoubleCoins").gameObject };
            // Buttons opening panels whose scripts sleep while hidden: lucky, achievements, the two rule pages.
            HubButton(main, "LuckyButton", () => mgr.luckyPanel.ShowLuckypanel(true));
            HubButton(main, "AchieveButton", () => mgr.achievePanel.ShowAcievepanel(true));
            HubButton(mgr.acitivityPanel.rankObj, "RuleButton", () => mgr.detailRulePanel.ShowDetailRulePanel(true));
            HubButton(mgr.rewardPanel.gameObject, "RuleButtonOther", () => mgr.detailRulePanel.ShowDetailRulePanelOther(true));
            // Mail, the activity and its rank page, the prize page (from the profile): each back state of H2.
            // Mail and activity first ask for last week's rank (the activity also this week's list and the prize).
            HubButton(main, "MailButton", () =>
            {
                NetworkMgr.netMgr.UpdateLastWeekRankUI();
                mgr.mailPanel.ShowMailPanel(true);
            });
            HubButton(main, "ActivityButton", () =>
            {
                NetworkMgr.netMgr.UpdateLastWeekRankUI();
                NetworkMgr.netMgr.UpdateRankListUI();
                NetworkMgr.netMgr.SendRewardInfo();
                mgr.acitivityPanel.ShowAcitivityPanel(true);
            });
            HubButton(mgr.acitivityPanel.mainObj, "RankButton", () => mgr.acitivityPanel.ShowRankInfo(true));
            HubButton(mgr.headPanel.gameObject, "PrizeButton", () => mgr.rewardPanel.ShowRewardPanel(true));
            HubFill();
        }

        // The main screen: coins, points, the head, red dots, the login state and the ad coins button.
        static GameObject HubMainUi(GameObject canvas, MagicDataMgr mgr)
        {
            GameObject main = HubObj(canvas, "MainUI");
            HubNew<Text>(main, "Coin");
            HubNew<Text>(main, "Point");
            HubNew<Image>(main, "MainHead");
            HubObj(main, "AdCoinButton");
            foreach (string dot in new[] { "SignRedPoint", "MailRedPoint", "AchieveRedPoint" })
            {
                HubObj(main, dot, false);
            }
            HubObj(main, "NotLoggedIn");
            HubNew<Text>(HubObj(main, "LoggedIn", false), "UserName");
            return main;
        }

        // The seven-day sign-in (Jungle_DailyCheck on an always active object: its red dot is set at start).
        static GameObject HubSignPanel(GameObject canvas, GameObject main)
        {
            GameObject panel = HubObj(canvas, "SignPanel", false);
            Jungle_DailyCheck check = HubNew<Jungle_DailyCheck>(canvas, "DailyCheck");
            check.signImgs = HubMany<Image>(panel, "Day", 7);
            check.signSprites = HubArt<Sprite>(2);
            check.qiandaoAnims = new GameObject[7];
            for (int i = 0; i < 7; i++)
            {
                check.qiandaoAnims[i] = HubObj(check.signImgs[i].gameObject, "SignAnim", false);
            }
            check.redPoint = main.transform.Find("SignRedPoint").gameObject;
            for (int i = 0; i < 7; i++)
            {
                int day = i;
                HubButton(check.signImgs[i].gameObject, "SignButton" + i, () => check.OnBtnGetRewordClick(day));
            }
            HubNew<RewardItemCheck>(check.signImgs[6].gameObject, "TopDays");
            return panel;
        }

        static VideoPlayMgr HubVideoPanel(GameObject canvas)
        {
            VideoPlayMgr video = HubNew<VideoPlayMgr>(canvas, "VideoPanel", false);
            video.btnSpris = HubArt<Sprite>(2);
            video.btnImgs = HubMany<Image>(video.gameObject, "Tab", 3);
            video.videoList = HubObjs(video.gameObject, "List", 3);
            return video;
        }

        static HeadPanel HubHeadPanel(GameObject canvas, GameObject main)
        {
            HeadPanel head = HubNew<HeadPanel>(canvas, "HeadPanel", false);
            head.touxiangSprs = HubArt<Sprite>(6);
            head.MainHead = main.transform.Find("MainHead").GetComponent<Image>();
            head.headParent = HubObj(head.gameObject, "ChangeHead", false);
            head.headObjs = HubObjs(head.headParent, "Head", 6);
            return head;
        }

        static LoginPanel HubLoginPanel(GameObject canvas, GameObject main)
        {
            LoginPanel login = HubNew<LoginPanel>(canvas, "LoginPanel", false);
            login.weiDengluObj = main.transform.Find("NotLoggedIn").gameObject;
            login.dengluObj = main.transform.Find("LoggedIn").gameObject;
            login.userName = login.dengluObj.GetComponentInChildren<Text>();
            login.waitingLoging = HubObj(login.gameObject, "Waiting", false);
            return login;
        }

        // The toys' 3D scene (ToyMgr): the player's top, desks and launchers; the aim game uses it too.
        static ToyMgr HubToyScene()
        {
            ToyMgr toy = HubNew<ToyMgr>(null, "ToyScene");
            toy.allModel = HubObj(toy.gameObject, "AllModel", false);
            GameObject myToy = HubObj(toy.allModel, "MyToy");
            toy.curToyMaterila = HubNew<SkinnedMeshRenderer>(myToy, "ToyMesh");
            toy.toyModels = HubArt<Material>(15);
            toy.toyNames = HubNames("Top", 15);
            toy.deskModels = HubObjs(HubObj(toy.allModel, "Desks"), "Desk", 5);
            toy.deskNames = HubNames("Desk", 5);
            toy.fasheqiModels = HubObjs(HubObj(toy.allModel, "Guns"), "Gun", 5, false);
            foreach (GameObject gun in toy.fasheqiModels)
            {
                HubOn<Animator>(gun);
            }
            toy.gunNames = HubNames("Launcher", 5);
            toy.showGunObjs = HubObj(toy.allModel, "ShowGun", false);
            toy.showRotateGunObjs = HubObjs(toy.showGunObjs, "Gun", 5);
            toy.fireAnim = HubNew<Animator>(toy.allModel, "FireAnim", false);
            foreach (string effect in new[] { "fireEffect1", "fireEffect2", "deskEffect" })
            {
                typeof(ToyMgr).GetField(effect).SetValue(toy, HubObj(toy.allModel, effect, false));
            }
            return toy;
        }

        // My toys: tabs for tops, desks and launchers; each button has a lock and an in-use mark.
        static MyToyMgr HubMyToyPanel(GameObject canvas, ToyMgr toy)
        {
            MyToyMgr my = HubNew<MyToyMgr>(canvas, "MyToyPanel", false);
            my.toyMgr = toy;
            my.pages = HubObjs(my.gameObject, "Page", 3);
            my.tabImgs = HubMany<Image>(my.gameObject, "Tab", 3);
            my.tabSprites = HubArt<Sprite>(2);
            ToyBtnState state = toy.toyBtnState = HubOn<ToyBtnState>(my.gameObject);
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
            SPeedGunPanel fun = HubNew<SPeedGunPanel>(canvas, "FunPanel", false);
            fun.mainUIObj = main;
            fun.topUiObj = top;
            fun.mainObj = HubObj(fun.gameObject, "FunMain");
            fun.lockObk = HubObj(fun.mainObj, "MovieLock");
            fun.dituImg = HubNew<Image>(fun.gameObject, "Map");
            fun.camAnim = camera.GetComponent<Animator>();
            fun.speedObj = HubObj(fun.gameObject, "SpeedGame", false);
            fun.phoneMgr = HubOn<ShakePhone>(fun.speedObj);
            fun.speedModelObj = HubObj(fun.gameObject, "SpeedModel", false);
            foreach (string hidden in new[] { "daojiShiObj", "showAgainObj", "tipObj", "xinshouObj", "otherObj" })
            {
                typeof(SPeedGunPanel).GetField(hidden).SetValue(fun, HubObj(fun.speedObj, hidden, false));
            }
            HubObj(fun.showAgainObj, "DoubleCoins");
            fun.countTxt = HubNew<Text>(fun.daojiShiObj, "Count");
            mgr.funJiayPanel = HubJieYa(fun);
            mgr.funKaoYanLiPanel = HubKaoYanLi(fun, toy);
            return fun;
        }

        // The spinner game (FunJieYaPanel, SpinnerControl) and its toy collection (FunJieYaAllToys).
        static FunJieYaPanel HubJieYa(SPeedGunPanel fun)
        {
            FunJieYaPanel panel = HubNew<FunJieYaPanel>(fun.gameObject, "FunJieYa");
            panel.funHideobj = fun.mainObj;
            panel.funJieYaObj = HubObj(panel.gameObject, "JieYaView", false);
            panel.otherMOdel = HubObj(panel.gameObject, "TrainerModel");
            panel.ligghtObj = HubObj(panel.gameObject, "Light");
            SpinnerControl spinner = HubNew<SpinnerControl>(panel.gameObject, "Spinner", false);
            panel.jieModel = spinner.gameObject;
            HubOn<Rigidbody2D>(spinner.gameObject).angularDrag = 0.5f;
            spinner.speedCoef = 1f;
            spinner.maxSpins = 5;
            spinner.rotateSpiner = HubOn<RotateSpinner>(spinner.gameObject);
            GameObject model = HubObj(spinner.gameObject, "Model");
            spinner.rotateSpiner.target = model.transform;
            HubOn<SoundController>(spinner.gameObject).FidgetSound = HubOn<AudioSource>(spinner.gameObject);
            GameObject view = panel.funJieYaObj;
            spinner.EndSpinningButton = HubObj(view, "EndSpinningButton", false);
            HubButton(spinner.EndSpinningButton, "RestartAdButton", () => spinner.ReStartGame(true));
            HubButton(spinner.EndSpinningButton, "RestartButton", () => spinner.ReStartGame(false));
            HubButton(view, "ChangeModelButton", panel.ChangeModel);
            spinner.finishText = HubObj(view, "FinishText", false);
            spinner.swipeLeftText = HubNew<Text>(view, "SwipesLeft").gameObject;
            spinner.effectObj = HubObj(spinner.gameObject, "Effect", false);

            FunJieYaAllToys all = HubNew<FunJieYaAllToys>(view, "AllToys", false);
            panel.ChangeYaModel = all.gameObject;
            panel.funJieYaAllToys = all;
            all.parenets = new Transform[3];
            for (int i = 0; i < 3; i++)
            {
                all.parenets[i] = HubObj(all.gameObject, "Row" + i).transform;
            }
            GameObject cell = Engine.NewAsset("ToyCell");
            HubOn<Image>(cell);
            HubOn<Button>(cell);
            HubNew<Image>(cell, "image");
            HubNew<Image>(cell, "Button");
            GameObject coin = HubObj(cell, "coin");
            HubNew<Text>(coin, "Text");
            HubNew<Button>(coin, "btn");
            all.childPrefab = cell;
            all.toyImgs = HubArt<Sprite>(25);
            all.shiyongStateImgs = HubArt<Sprite>(3);
            all.curUseImgs = HubArt<Sprite>(2);
            all.modelObjs = new GameObject[25];
            for (int i = 0; i < 25; i++)
            {
                all.modelObjs[i] = Engine.NewAsset("JieYaToy" + i);
            }
            all.modelParent = model.transform;
            all.toyEffects = new List<GameObject>(HubObjs(model, "ToyEffect", 7, false));
            return panel;
        }

        // The aim game: FunKaoYanLiPanel, FunKaoYanLiMgr, the slider (Test_Slider) and the shot (TestKaoyanli).
        static FunKaoYanLiPanel HubKaoYanLi(SPeedGunPanel fun, ToyMgr toy)
        {
            FunKaoYanLiPanel panel = HubNew<FunKaoYanLiPanel>(fun.gameObject, "FunKaoYanLi");
            panel.funHideobj = fun.mainObj;
            panel.funKaoYanLiObj = HubObj(panel.gameObject, "KaoYanLiView", false);
            FunKaoYanLiMgr game = panel.funKaoYanlmgr = HubOn<FunKaoYanLiMgr>(panel.funKaoYanLiObj);
            game.toyModels = HubArt<Material>(15);
            game.modelObj = HubObj(panel.funKaoYanLiObj, "Model", false);
            game.myTuoluoObj = toy.curToyMaterila.transform.parent.gameObject;
            game.myDeskObj = toy.allModel.transform.Find("Desks").gameObject;
            game.guangSliderMgr = HubNew<Test_Slider>(panel.funKaoYanLiObj, "Slider");
            game.guangSliderMgr.yanseObjs = HubObjs(game.guangSliderMgr.gameObject, "Zone", 5, false);
            TestKaoyanli shot = game.kaoYanLiAnimMgr = HubNew<TestKaoyanli>(game.modelObj, "Shooter");
            shot.targetPoss = new Vector3[5];
            for (int i = 0; i < 5; i++)
            {
                shot.targetPoss[i] = new Vector3(i - 2, 0f, 5f);
            }
            shot.successObj = HubObj(panel.funKaoYanLiObj, "Success", false);
            shot.failObj = HubObj(panel.funKaoYanLiObj, "Fail", false);
            shot.effectHuohua = HubObj(shot.gameObject, "Sparks", false);
            // The result panels' buttons close their panel and settle the round (a new one starts).
            HubButton(shot.successObj, "AimAdCoins", () => game.SuccessGame(true), true);
            HubButton(shot.successObj, "AimCoins", () => game.SuccessGame(false), true);
            HubButton(shot.failObj, "AimAgain", game.FailAgainGame, true);
            return panel;
        }

        // Ad coins: 5 a day with a countdown (CountTime on an always active object keeps counting).
        static RewardCoinPanel HubRewardCoinPanel(GameObject canvas)
        {
            RewardCoinPanel panel = HubNew<RewardCoinPanel>(canvas, "RewardCoinPanel", false);
            panel.countThisTime = HubNew<CountTime>(canvas, "RewardCoinCountTime");
            panel.numText = HubNew<Text>(panel.gameObject, "Num");
            panel.daojishiObj = HubObj(panel.gameObject, "Countdown", false);
            HubButton(panel.gameObject, "GetAdCoinButton", panel.BtnCoin);
            panel.timeText = HubNew<Text>(panel.daojishiObj, "Time");
            return panel;
        }

        // Achievements: a few entries counting saved values, cards made from the stack's template.
        static AchievePanel HubAchievePanel(GameObject canvas, GameObject main)
        {
            AchievePanel panel = HubNew<AchievePanel>(canvas, "AchievePanel", false);
            panel.redPoint = main.transform.Find("AchieveRedPoint").gameObject;
            panel.stack = HubNew<AchievenmentStack>(panel.gameObject, "Stack");
            panel.stack.StackPanels = new[] { (RectTransform)HubObj(panel.stack.gameObject, "Content").AddComponent(typeof(RectTransform)) };
            GameObject card = Engine.NewAsset("AchievementCard");
            HubOn<UIAchievement>(card);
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
            return new AchievementInfromation { Key = key, Description = text, achivementCount = count, addNum = add, RewardCoin = coin, Icon = new Sprite() };
        }

        static MailPanel HubMailPanel(GameObject canvas, GameObject main)
        {
            MailPanel mail = HubNew<MailPanel>(canvas, "MailPanel", false);
            mail.redPoint = main.transform.Find("MailRedPoint").gameObject;
            mail.detailParent = HubObj(mail.gameObject, "Detail", false);
            mail.typeObjs = HubObjs(mail.detailParent, "Type", 3, false);
            mail.contentObjs = HubObjs(mail.detailParent, "Content", 3, false);
            return mail;
        }

        // The prize winner's address form (AddAddress shares the reward panel's input fields).
        static RewardPanel HubRewardPanel(GameObject canvas)
        {
            RewardPanel reward = HubNew<RewardPanel>(canvas, "RewardPanel", false);
            reward.befroreAdress = HubObj(reward.gameObject, "Form");
            reward.afterAdress = HubObj(reward.gameObject, "Sent", false);
            AddAddress form = HubOn<AddAddress>(reward.befroreAdress);
            form.rewardPanel = reward;
            form.inputName = reward.inputName = HubNew<InputField>(reward.befroreAdress, "Name");
            form.inputTEL = reward.inputTel = HubNew<InputField>(reward.befroreAdress, "Tel");
            form.inputAddress = reward.inputAddress = HubNew<InputField>(reward.befroreAdress, "Address");
            return reward;
        }

        // The weekly activity: main page and rank page with its rows (RankInfoItem prefab).
        static AcitivityPanel HubActivityPanel(GameObject canvas)
        {
            AcitivityPanel act = HubNew<AcitivityPanel>(canvas, "AcitivityPanel", false);
            act.mainObj = HubObj(act.gameObject, "Main");
            act.rankObj = HubObj(act.gameObject, "Rank", false);
            act.parent = HubObj(act.rankObj, "List").transform;
            act.rawImgs = HubMany<RawImage>(act.mainObj, "Winner", 2);
            GameObject row = Engine.NewAsset("RankItem");
            RankInfoItem item = HubOn<RankInfoItem>(row);
            item.rankSps = HubArt<Sprite>(3);
            item.pointDiSps = HubArt<Sprite>(2);
            item.diSps = HubArt<Sprite>(2);
            act.childPrefab = row;
            return act;
        }

        // ---- helpers ----

        // A new object under parent (a root when parent is null).
        static GameObject HubObj(GameObject parent, string name, bool active = true)
        {
            GameObject go = new GameObject(name);
            if (parent != null)
            {
                go.transform.SetParent(parent.transform);
            }
            go.SetActive(active);
            return go;
        }

        // A button under parent whose click (hides parent when it closes it, then) does click.
        static void HubButton(GameObject parent, string name, UnityEngine.Events.UnityAction click, bool closes = false)
        {
            Button button = HubNew<Button>(parent, name);
            if (closes)
            {
                button.onClick.AddListener(() => parent.SetActive(false));
            }
            button.onClick.AddListener(click);
        }

        static T HubOn<T>(GameObject go) where T : Component
        {
            T c = go.AddComponent<T>();
            hubMade.Add(c);
            return c;
        }

        static T HubNew<T>(GameObject parent, string name, bool active = true) where T : Component
        {
            return HubOn<T>(HubObj(parent, name, active));
        }

        static GameObject[] HubObjs(GameObject parent, string name, int n, bool active = true)
        {
            GameObject[] objs = new GameObject[n];
            for (int i = 0; i < n; i++)
            {
                objs[i] = HubObj(parent, name + i, active);
            }
            return objs;
        }

        static T[] HubMany<T>(GameObject parent, string name, int n) where T : Component
        {
            T[] many = new T[n];
            for (int i = 0; i < n; i++)
            {
                many[i] = HubNew<T>(parent, name + i);
            }
            return many;
        }

        // A hidden child of that name under each object.
        static GameObject[] HubEach(GameObject[] parents, string name)
        {
            return Array.ConvertAll(parents, p => HubObj(p, name, false));
        }

        static T[] HubArt<T>(int n) where T : UnityEngine.Object, new()
        {
            T[] art = new T[n];
            for (int i = 0; i < n; i++)
            {
                art[i] = new T { name = typeof(T).Name + i };
            }
            return art;
        }

        static string[] HubNames(string name, int n)
        {
            string[] names = new string[n];
            for (int i = 0; i < n; i++)
            {
                names[i] = name + " " + (i + 1);
            }
            return names;
        }

        // A private [SerializeField] reference, as the inspector sets it.
        static void HubSet(object target, string field, object value)
        {
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
        }

        // Blank placeholders for the still null engine references (and array entries) of the hub's components.
        static void HubFill()
        {
            foreach (Component c in hubMade.ToArray())
            {
                for (Type t = c.GetType(); t.Assembly != typeof(GameObject).Assembly; t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null)
                        {
                            continue;
                        }
                        if (f.FieldType.IsArray && f.GetValue(c) is Array array && !f.FieldType.GetElementType().IsValueType)
                        {
                            for (int i = 0; i < array.Length; i++)
                            {
                                array.SetValue(array.GetValue(i) ?? HubBlank(f.FieldType.GetElementType(), c.gameObject, f.Name + i), i);
                            }
                        }
                        else if (f.GetValue(c) == null)
                        {
                            f.SetValue(c, HubBlank(f.FieldType, c.gameObject, f.Name));
                        }
                    }
                }
            }
        }

        static object HubBlank(Type type, GameObject owner, string name)
        {
            if (type.Assembly != typeof(GameObject).Assembly || !typeof(UnityEngine.Object).IsAssignableFrom(type))
            {
                return null;
            }
            if (type == typeof(GameObject))
            {
                return HubObj(owner, name);
            }
            if (type == typeof(Transform))
            {
                return HubObj(owner, name).transform;
            }
            if (typeof(Component).IsAssignableFrom(type))
            {
                return HubObj(owner, name).AddComponent(type);
            }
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
