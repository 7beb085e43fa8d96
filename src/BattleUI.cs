/*
 * Battle HUD window. On init it builds its panel and fetches two text fields; every frame OnUpdate
 * copies GameMainUI's enemy_total_number and fire_enemy_number into them. The guide child is
 * hidden on show when player_level is above 3, and by any left-button press.
 */
using FairyGUI;

using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;
public class BattleUI : Window
{
    GTextField txt_jisha;
    GTextField txt_duishou;
    protected override void OnInit()
    {
        // Design size is 1080x1920; MatchWidthOrHeight scales content to fit whichever screen side
        // limits it.
        GRoot.inst.SetContentScaleFactor(1080, 1920, UIContentScaler.ScreenMatchMode.MatchWidthOrHeight);
        contentPane = UIPackage.CreateObject("TuoLuo", "BattleUI").asCom;
        GRoot.inst.AddChild(this);
        MakeFullScreen();

        AddRelation(GRoot.inst, RelationType.Size);
        sortingOrder = 1;

        txt_jisha = contentPane.GetChild("txt_jisha").asTextField;
        txt_duishou = contentPane.GetChild("txt_duishou").asTextField;
    }
    protected override void OnShown()
    {
        if (GameMainUI.GetInstance().playerDatas.player_level > 3)
        {
            contentPane.GetChild("guide").visible = false;
        }
    }
    protected override void OnUpdate()
    {
        txt_duishou.text = GameMainUI.GetInstance().enemy_total_number.ToString();
        txt_jisha.text = GameMainUI.GetInstance().fire_enemy_number.ToString();
        if (Input.GetMouseButtonDown(0))
        {
            contentPane.GetChild("guide").visible = false;
        }

    }
}
