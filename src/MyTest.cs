/*
 * Scene switching helpers. Loading a battle level reactivates the FairyGUI stage. Returning to
 * MAINUI, by a call or by Escape when isOpen, first disposes every GRoot child. Both paths set
 * WUtil.playMovieBack before loading.
 */
using UnityEngine.SceneManagement;
using UnityEngine;
using FairyGUI;

//test
public class MyTest : MonoBehaviour
{
    public bool isOpen;

    void Start()
    {
    }

    public void LoadAnotherLevel(string levelName)
    {
        SceneManager.LoadScene(levelName);
    }

    public void LoadBattleLevel(string levelName)
    {
        if (Stage.inst.gameObject != null)
        {
            Stage.inst.gameObject.SetActive(true);
        }
        WUtil.playMovieBack = true;
        SceneManager.LoadScene(levelName);
    }

    public void BackMainUIScene()
    {
        WUtil.playMovieBack = true;

        // Walks backward so that disposing children does not shift the indices still to be
        // visited.
        for (int i = GRoot.inst.numChildren - 1; i >= 0; i--)
        {
            GObject child = GRoot.inst.GetChildren()[i];
            child.Dispose();
        }

        SceneManager.LoadScene("MAINUI");
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && isOpen)
        {
            BackMainUIScene();
        }
    }


}
