/*
 * Toast message box: when constructed it centers itself on the root, plays t_noads and disposes
 * itself when the transition ends, so callers never remove it.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

/// <summary>
/// 提示弹窗
/// </summary>
public class TipBoxUI : GComponent
{
    //生命周期
    public override void ConstructFromXML(XML cxml)
    {
        base.ConstructFromXML(cxml);
        position = new Vector3((GRoot.inst.width - width) / 2, (GRoot.inst.height - height) / 2, -1000);
        Transition transition = GetTransition("t_noads");
        transition.Play(delegate ()
        {
            Dispose();
        });
    }
}
