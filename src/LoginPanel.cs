/*
 * Shows or hides the login panel. Hiding it switches the header between guest and signed-in views,
 * based on LoginSdkMgr's login type, and shows the user name when signed in.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoginPanel : MonoBehaviour
{
    public GameObject weiDengluObj, dengluObj;
    public Text userName;
    public GameObject appleLogin,waitingLoging;

    void Start()
    {
    }

    public void ShowLoginPanel(bool show)
    {
        if (!show)
        {
            ShowHead();
        }
        gameObject.SetActive(show);
    }

    public void WaitingPanel(bool show)
    {
        // Opening the waiting state also shows the whole panel; closing it hides both.
        gameObject.SetActive(show);
        waitingLoging.SetActive(show);
    }

    void ShowHead()
    {
        bool isGuest = LoginSdkMgr.loginMgr.IsYouke();
        Debug.Log(isGuest);
        weiDengluObj.SetActive(isGuest);
        dengluObj.SetActive(!isGuest);

        if (!isGuest)
        {
            userName.text = LoginSdkMgr.loginMgr.loginData.userName;
        }
    }


}
