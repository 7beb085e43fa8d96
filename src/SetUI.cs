/*
 * Settings window with a back button and toggles for sound and vibration. For both toggles, a
 * selected button means off: sound pauses AudioListener, and vibration clears
 * VibrationManger.isVibrate, which TriggerVibrate checks. The window is cached by GameMainUI, so
 * its handlers are wired once.
 */
using FairyGUI;
using UnityEngine;
using UnityEngine.UI;


public class SetUI : Window
{
    public SetUI()
    {

    }
    protected override void OnInit()
    {
        GRoot.inst.SetContentScaleFactor(1080, 1920, UIContentScaler.ScreenMatchMode.MatchWidthOrHeight);
        contentPane = UIPackage.CreateObject("TuoLuo", "SetUI").asCom;
        GRoot.inst.AddChild(this);
        MakeFullScreen();
        AddRelation(GRoot.inst, RelationType.Size);
        sortingOrder = 1;

        // Back restores the AR button that OnSet hid, then closes the window.
        contentPane.GetChild("btn_back").onClick.Add(() =>
        {
            GameMainUI.GetInstance().OnARGame(true);
            Hide();
        });
         

        contentPane.GetChild("btn_shengying").onClick.Add(() =>
        {
            Debug.Log("====" + contentPane.GetChild("btn_shengying").asButton.selected.ToString());
            // All audio is silenced while AudioListener.pause is true, so a selected button mutes
            // the game.
            AudioListener.pause = contentPane.GetChild("btn_shengying").asButton.selected;
            if(contentPane.GetChild("btn_shengying").asButton.selected)
            {
                Debug.Log("关闭声音：");
            }
            else
            {
                Debug.Log("开启声音：");
            }
        });

        contentPane.GetChild("btn_zhengdong").onClick.Add(() =>
        {
            Debug.Log("====" + contentPane.GetChild("btn_zhengdong").asButton.selected.ToString());
            // Inverted on purpose: a selected button turns vibration off.
            VibrationManger.GetInstance().isVibrate = !contentPane.GetChild("btn_zhengdong").asButton.selected;
            if (contentPane.GetChild("btn_zhengdong").asButton.selected)
            {
                Debug.Log("震动关闭");
            }
            else
            {
                Debug.Log("震动开启");
            }
        });
    }

    protected override void OnShown()
    {

    }
    public void OnDiglog(string str)
    {

    }

}
