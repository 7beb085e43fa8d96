using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The my-toys panel: tabs for tops (0), desks (1) and launchers (2) over the toy scene of ToyMgr.
/// </summary>
public class MyToyMgr : MonoBehaviour
{
    public ToyMgr toyMgr;
    public GameObject[] pages;
    public Image[] tabImgs;
    public Sprite[] tabSprites;

    public void ShowPaperState(int tab)
    {
        for (int i = 0; i < pages.Length; i++)
        {
            pages[i].SetActive(i == tab);
        }
        for (int i = 0; i < tabImgs.Length; i++)
        {
            tabImgs[i].sprite = tabSprites[i == tab ? 1 : 0];
        }
        // The launcher tab shows the launcher in use instead of the top.
        toyMgr.showCurGunModel(tab == 2);
    }
}
