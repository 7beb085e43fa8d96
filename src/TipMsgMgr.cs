/*
 * Shows a short tip: it sets the text, activates the object and replays the uitip animation from
 * its start, while HideMgs deactivates it.
 */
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
    }

    void HideMgs()
    {
        gameObject.SetActive(false);
    }
}
