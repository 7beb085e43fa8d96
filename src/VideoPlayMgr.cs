/*
 * Shows a tabbed list of videos and opens each one by URL; showing the panel sets backState to
 * videoSate and re-selects the last tab.
 */
using DG.Tweening;
using Lean.Touch;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class VideoPlayMgr : MonoBehaviour
{
    public Sprite[] btnSpris;
    public Image[] btnImgs;
    public GameObject[] videoList;
    int btnIdx;
    public void PlayVideoUrl(string url)
    {
        Application.OpenURL(url);
    }

    public void ShowHidePanel(bool show)
    {
        if (show)
        {
            MagicDataMgr.instance.backState = UIBackState.MyUiState.videoSate;
            BtnPaper(btnIdx);
        }
        gameObject.SetActive(show);
    }

    /// <summary>
    /// The selected tab gets sprite 1 and its video list, the others get sprite 0 and are hidden,
    /// so btnImgs and videoList need equal lengths.
    /// </summary>
    public void BtnPaper(int idx)
    {
        btnIdx = idx;
        for (int i = 0; i < btnImgs.Length; i++)
        {
            btnImgs[i].sprite = btnSpris[btnIdx == i ? 1 : 0];
            videoList[i].SetActive(btnIdx == i);
        }
    }
}
