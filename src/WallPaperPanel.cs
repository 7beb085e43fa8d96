using UnityEngine;

/// <summary>
/// The wallpaper panel with its full-screen preview. It also keeps which avatars the player owns.
/// </summary>
public class WallPaperPanel : MonoBehaviour
{
    public GameObject previewObj;

    public void SetPreiviewWallPaper(bool show)
    {
        if (show)
        {
            MagicDataMgr.instance.backState = UIBackState.MyUiState.wallPaperPreviewSate;
        }
        previewObj.SetActive(show);
    }

    /// <summary>
    /// One entry per avatar, comma separated; "2" is owned. The first avatar is owned from the start.
    /// </summary>
    public string GetHeadData()
    {
        return PlayerPrefs.GetString("headData", "2");
    }
}
