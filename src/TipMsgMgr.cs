using DG.Tweening;
using Lean.Touch;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class TipMsgMgr : MonoBehaviour
{
    public Text msgTxt;
    public Animator amator;
    public void ShowHidePanel(string msg)
    {
        msgTxt.text = msg;
        gameObject.SetActive(true);
        amator.Play("uitip", 0, 0);
        // HideMgs is the uitip clip's end event; replaying restarts the clip (the stand-in plays a state in 1 s).
        CancelInvoke();
        Invoke("HideMgs", 1f);
    }

    void HideMgs()
    {
        gameObject.SetActive(false);
    }
}
