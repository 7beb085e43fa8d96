/*
 * Shop window for tops and arena scenes, built from two virtual lists with tab buttons that switch
 * between them. Ownership lives in PlayerPrefs: TuoLuoData+id holds 0 for locked, 1 for bought or
 * 2 for an ad trial, SceneSelect+id holds 1 once a scene is bought, and TuoLuoSelect and
 * SceneSelect hold the chosen ids. Clicks buy items with gold through MoneyDataChange, select
 * owned items, or open the buy panel, whose ad button grants a trial when the ads_rewardVideo_3
 * event fires. Choices reach the game through GameMainUI.OnScene at once, and through OnPlayer
 * when Back is pressed.
 */
using FairyGUI;
using UnityEngine;

public class SelectUI : Window
{
    private GList vir_list;
    private GTextField txt_gold;
    private GTextField txt_reward;
    private GComponent buyui;
    private GList vir_scene;
    /// <summary>
    /// Id of the last clicked item. The reward-ad listener unlocks this id, and clicks in the scene
    /// list also overwrite it.
    /// </summary>
    private int openIndex;
    protected override void OnInit()
    {
        GRoot.inst.SetContentScaleFactor(1080, 1920, UIContentScaler.ScreenMatchMode.MatchWidthOrHeight);
        contentPane = UIPackage.CreateObject("TuoLuo", "SelectUI").asCom;
        GRoot.inst.AddChild(this);
        MakeFullScreen();
        AddRelation(GRoot.inst, RelationType.Size);
        sortingOrder = 1;

        // Back re-enables the AR button and rebuilds the player from TuoLuoSelect before hiding,
        // so a new choice shows on the menu.
        contentPane.GetChild("btn_back").onClick.Add(() =>
        {
            GameMainUI.GetInstance().OnARGame(true);
            GameMainUI.GetInstance().OnPlayer();
            GameMainUI.GetInstance().OnRefreshData();
            Hide();
        });

        vir_list = contentPane.GetChild("vir_list").asList;
        //设置item为虚拟化
        vir_list.SetVirtual();
        vir_list.itemRenderer = TuoLuoListItem;
        // Row index i shows config entry i+1 in both lists, so item ids start at 1.
        vir_list.numItems = InitData.cfg_tuoluobase_list.Count;
        txt_gold = contentPane.GetChild("txt_gold").asTextField;
        txt_reward = contentPane.GetChild("txt_reward").asTextField;
        buyui = contentPane.GetChild("buyui").asCom;
        contentPane.GetChild("btn_tuoluo").onClick.Add(() =>
        {
            vir_scene.visible = false;
            vir_list.visible = true;
        });
        contentPane.GetChild("btn_scene").onClick.Add(() =>
        {
            vir_scene.visible = true;
            vir_list.visible = false;
        });
        // Registered once in OnInit. When the trial ad completes, the item is set to state 2 and
        // selected at once, and the buy panel closes.
        Messenger.AddListener(DataEvets.ads_rewardVideo_3, () =>
        {
            PlayerPrefs.SetInt(DataInfos.TuoLuoData + openIndex, 2);
            PlayerPrefs.SetInt(DataInfos.TuoLuoSelect, openIndex);
            vir_list.RefreshVirtualList();
            buyui.visible = false;
        });
        vir_scene = contentPane.GetChild("vir_scene").asList;
        //设置item为虚拟化
        vir_scene.SetVirtual();
        vir_scene.itemRenderer = SceneListItem;
        vir_scene.numItems = InitData.cfg_scenebase_list.Count;
    }

    private void SceneListItem(int index, GObject obj)
    {
        GButton item = (GButton)obj;
        item.icon = ("ui://TuoLuo/" + InitData.cfg_scenebase_list[index+1].Icon);
        item.GetChild("btn_buy").asButton.title = InitData.cfg_scenebase_list[index + 1].Price.ToString();
        Debug.Log("ssss999sssss==  "+ (index + 1)+"       "+ PlayerPrefs.GetInt(DataInfos.SceneSelect + (index+1)));
        // A scene counts as owned when it is free or bought. The notbuy overlay is hidden for
        // owned scenes, and "use" marks the selected one.
        if (InitData.cfg_scenebase_list[index + 1].Price == 0 || PlayerPrefs.GetInt(DataInfos.SceneSelect + (index + 1)) == 1)
        {
            item.GetChild("notbuy").visible = false;
        }
        else
        {
            item.GetChild("notbuy").visible = true;
        }
        item.GetChild("use").visible = PlayerPrefs.GetInt(DataInfos.SceneSelect) == index + 1;
        item.onClick.Set(() =>
        {
            openIndex = index + 1;
            // Clicking an owned scene selects it and rebuilds the arena. Clicking a locked one
            // buys it if gold suffices but does not select it, so a second click is needed.
            if (InitData.cfg_scenebase_list[index + 1].Price == 0 || PlayerPrefs.GetInt(DataInfos.SceneSelect + (index + 1)) == 1)
            {
                PlayerPrefs.SetInt(DataInfos.SceneSelect, openIndex);
                vir_scene.RefreshVirtualList();
                GameMainUI.GetInstance().OnScene();
            }
            else
            {
                if (InitData.cfg_scenebase_list[index + 1].Price <= MoneyDataChange.OnGetTotalGold())
                {
                    txt_gold.text = MoneyDataChange.OnGoldChange(-InitData.cfg_scenebase_list[index + 1].Price).ToString();
                    PlayerPrefs.SetInt(DataInfos.SceneSelect + openIndex, 1);
                    vir_scene.RefreshVirtualList();
                }
                else
                {
                    GameMainUI.GetInstance().OnSendTips("金币不足");
                }
            }
        });
    }

    /// <summary>
    /// 获取数量组合
    /// </summary>
    /// <param name="gold"></param>
    /// <returns></returns>
    private string GetShortNumber(int gold)
    {
        // Values up to 10000 show in full; larger ones are truncated to thousands, so 25999 shows
        // "25K".
        if (gold <= 10000)
        {
            return gold.ToString();
        }
        else
        {
            return (gold / 1000).ToString() + "K";
        }
    }

    private void TuoLuoListItem(int index, GObject obj)
    {
        GButton item = (GButton)obj;
        item.icon = ("ui://TuoLuo/" + InitData.cfg_tuoluobase_list[index+1].Name);
        item.GetChild("tu_name").asLoader.url = "ui://TuoLuo/" + InitData.cfg_tuoluobase_list[index+1].Name_icon;
        item.GetChild("txt_gold").text = GetShortNumber(InitData.cfg_tuoluobase_list[index + 1].Price);
        // State 1 or 2 counts as owned and hides the lock overlay "com".
        if (InitData.cfg_tuoluobase_list[index + 1].Price == 0 || PlayerPrefs.GetInt(DataInfos.TuoLuoData + (index + 1)) >= 1)
        {
            item.GetChild("com").visible = false;
        }
        else
        {
            item.GetChild("com").visible = true;
        }
        if (PlayerPrefs.GetInt(DataInfos.TuoLuoSelect) == index + 1)
        {
            item.GetChild("use").visible = true;
            Debug.Log("index + 1 ========" + (index + 1));
        }
        else
        {
            item.GetChild("use").visible = false;
        }
        item.onClick.Set(() =>
        {
            // A trial top (state 2, any id but 1) is revoked on its next click: its state returns
            // to 0, the selection falls back to id 1 and the expired-trial tip appears. A trial
            // therefore lasts until the player taps that top again.
            if (PlayerPrefs.GetInt(DataInfos.TuoLuoData + (index + 1)) == 2&& index + 1 >= 2)
            {
                GameMainUI.GetInstance().OnSendTips("试用已失效");
                PlayerPrefs.SetInt(DataInfos.TuoLuoData + (index + 1), 0);
                PlayerPrefs.SetInt(DataInfos.TuoLuoSelect, 1);
                vir_list.RefreshVirtualList();
                return;
            }
            if (InitData.cfg_tuoluobase_list[index + 1].Price == 0 || PlayerPrefs.GetInt(DataInfos.TuoLuoData + (index + 1)) >= 1)
            {
                PlayerPrefs.SetInt(DataInfos.TuoLuoSelect, index + 1);
                vir_list.RefreshVirtualList();
                //使用
            }
            else
            {
                // Id 1 never opens the buy panel.
                if (index + 1 > 1)
                {
                    Debug.Log("mingzi =======" + InitData.cfg_tuoluobase_list[index + 1].Name);
                    buyui.visible = true;
                    buyui.GetChild("icon").asLoader.url = "ui://TuoLuo/" + InitData.cfg_tuoluobase_list[index + 1].Name;
                    GButton btn_buy = buyui.GetChild("btn_buy").asButton;
                    btn_buy.title = InitData.cfg_tuoluobase_list[index + 1].Price.ToString();
                    openIndex = index + 1;
                    // The panel handlers are replaced with Set on each opening, so the panel
                    // always acts on the most recently clicked top.
                    buyui.GetChild("btn_ads").onClick.Set(() =>
                    {
                        MyAdMgr.instance.PlayAD("3");
                    });
                    buyui.GetChild("btn_close").onClick.Set(() =>
                    {
                        buyui.visible = false;
                    });
                    // Buying deducts the price and sets state 1 but leaves the selection
                    // unchanged.
                    buyui.GetChild("btn_buy").onClick.Set(() =>
                    {
                        if (InitData.cfg_tuoluobase_list[index + 1].Price <= MoneyDataChange.OnGetTotalGold())
                        {
                            //进行解锁
                            buyui.visible = false;
                            Debug.Log("openIndex==="+ openIndex);
                            txt_gold.text = MoneyDataChange.OnGoldChange(-InitData.cfg_tuoluobase_list[index + 1].Price).ToString();
                            PlayerPrefs.SetInt(DataInfos.TuoLuoData + openIndex, 1);
                            vir_list.RefreshVirtualList();
                        }
                        else
                        {
                            Debug.Log("金币不够");
                            GameMainUI.GetInstance().OnSendTips("金币不足");
                        }
                    });
                }
            }
        });
    }
    /// <summary>
    /// 显示
    /// </summary>
    protected override void OnShown()
    {
        Debug.Log("InitData.cfg_tuoluobase_list.Count===="+ InitData.cfg_tuoluobase_list.Count);
        // An interstitial shows each time the window opens, the totals are refreshed and the top
        // list becomes the active tab.
        MyAdMgr.instance.UI_ShowIntersitial();
        txt_gold.text = MoneyDataChange.OnGetTotalGold().ToString();
        txt_reward.text = MoneyDataChange.OnGetTotalReward().ToString();
        vir_list.visible = true;
        vir_scene.visible = false;
    }

    /// <summary>
    /// 每帧
    /// </summary>
    protected override void OnUpdate()
    {
        // Pressing A forces the top list to re-render.
        if (Input.GetKeyDown(KeyCode.A))
        {
            vir_list.RefreshVirtualList();
        }
    }
}
