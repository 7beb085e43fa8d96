/*
 * Keeps the loading screen alive across scenes, starts loading MAINUI asynchronously after 0.2
 * seconds, and lets later code hide its overlay.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadingScene : MonoBehaviour
{
    public GameObject hide;

    void Start()
    {
        DontDestroyOnLoad(this);
        Invoke("LoadScene", 0.2f);
    }

    void LoadScene()
    {
        SceneManager.LoadSceneAsync("MAINUI");
    }

    public void HideObj()
    {
        hide.SetActive(false);
    }

   
}
