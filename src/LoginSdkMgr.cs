/*
 * Holds the current login state as a singleton: the login type, the signed-in id and name, and the
 * UserInfo that NetworkMgr uploads. On start it sets guest mode and, if the network is reachable,
 * retries the channel saved by the last successful sign-in, then hides the loading overlay. A
 * successful SignInService callback stores the identity, saves the channel as the first-login
 * value, and closes the login and waiting panels. CancelAuth reverses this back to guest.
 */
using UnityEngine;

public class LoginSdkMgr : MonoBehaviour
{
    public static LoginSdkMgr loginMgr;
    public class LoginData
    {
        public string userID;
        public string userName;
    }

    public LoginData loginData = new LoginData();
    /// <summary>
    /// These numeric values are what WUtil.SetFirstLogin stores and DelayLogin compares against, so
    /// changing them breaks the saved choice.
    /// </summary>
    public enum LoginType
    {
        youke = 0,
        wechat = 22,
        qq = 24,
        apple = 61,
    }

    LoginType loginType;

    public NetworkMgr.UserInfo info;
    void Awake()
    {
        // Only the first instance becomes the shared loginMgr; later ones stay unregistered.
        if (loginMgr == null)
        {
            loginMgr = this;
        }
    }
    void Start()
    {
        LoginYouKe();
        DelayLogin();
        HideLoading();
    }

    static bool boolDelayLogin = false;
    void DelayLogin()
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            if (WUtil.GetFirstLogin() == (int)LoginType.qq)
            {
                LoginByQQ();
            }
            else if (WUtil.GetFirstLogin() == (int)LoginType.wechat)
            {
                LoginByWeChat();
            }
        }
    }

    void HideLoading()
    {
        GameObject loading = GameObject.Find("LoadingScene");
        if (loading != null && loading.GetComponent<LoadingScene>() != null)
        {
            loading.GetComponent<LoadingScene>().HideObj();
        }
    }

    public void LoginYouKe()
    {
        loginType = LoginType.youke;
    }

    public void LoginByQQ()
    {
        SignInService.Login("qq", (ok, id, name) => OnSignIn(ok, id, name, LoginType.qq));
    }

    public void LoginByWeChat()
    {
        SignInService.Login("wechat", (ok, id, name) => OnSignIn(ok, id, name, LoginType.wechat));
    }

    void OnSignIn(bool ok, string id, string name, LoginType type)
    {
        // A failed sign-in leaves the current state, including guest mode, untouched.
        if (!ok)
        {
            return;
        }
        loginType = type;
        loginData.userID = id;
        loginData.userName = name;
        info = new NetworkMgr.UserInfo { userid = id, name = name, channel = type.ToString() };
        WUtil.SetFirstLogin((int)type);
        SuccessLogin();
    }


    void SuccessLogin()
    {
        MagicDataMgr.instance.loginpanel.WaitingPanel(false);
        MagicDataMgr.instance.loginpanel.ShowLoginPanel(false);
    }



    public bool IsYouke()
    {
        return loginType == LoginType.youke;
    }

    public void CancelAuth()
    {
        WUtil.SetFirstLogin(0);
        LoginYouKe();
        MagicDataMgr.instance.ShowLoginPanel(true);
        // The reference is replaced with a fresh object rather than cleared, so anything still
        // holding the old object keeps its values.
        loginData = new LoginData();
        info = null;
    }
}
