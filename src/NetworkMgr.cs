/*
 * Talks to the game's backend over HTTP as a singleton. User-info and contact uploads are signed
 * with an MD5 of SecretKey, user id and a timestamp, and UnityWebRequestPost sends them as JSON.
 * Their replies update coins and points or notify the reward panel. GetRequest fetches
 * leaderboard, last-week rank and prize data and passes each to a callback. The two rank replies
 * are cached in static strings, so the Update methods reuse them and only go to the network when
 * the cache is empty. Results are pushed into MagicDataMgr panels and CompetitionProgress texts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using System.Text;
using LitJson;

public class NetworkMgr : MonoBehaviour
{
    public static NetworkMgr netMgr;
    public string SecretKey = "";
    /// <summary>
    /// GetCurrentSecret sets this, and the caller reads it right after into the payload's time, so
    /// the signature and the sent time share one value.
    /// </summary>
    int postTime;

    /// <summary>
    /// 上传用户信息
    /// </summary>
    public class UserInfo
    {
        public int coin;       //coin值
        public int type;           //0金币,1提币
        public int point;              //point值
        public string userid;      //用户id
        public string channel;     //用户渠道
        public string name;        //用户昵称
        public int time;           //时间戳
        public string secret;      //32位MD5
    }

    /// <summary>
    /// 上传联系方式
    /// </summary>
    public class RewardContent
    {
        public string userid;      //用户id
        public string phone;       //手机号码
        public string address;     //收件地址
        public int time;           //时间戳
        public string secret;      //32位MD5
    }

    void Awake()
    {
        if (netMgr == null)
        {
            netMgr = this;
        }
        // Fetches last week's ranking as soon as the manager wakes, if any network is reachable.
        OnAppAwake();
    }

    public void OnAppAwake()
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            SendLastWeekRank();
        }
    }

    public void OnApplicationQuit()
    {
    }

    string GetCurrentSecret(string userid)
    {
        postTime = NetUtil.GetTimeStamp();
        // Example: SecretKey "k", userid "u1" and time 1000 hash the string "ku11000".
        return NetUtil.CreatPasswordWithLoginTime(SecretKey + userid, postTime + "");
    }

    /// <summary>
    /// 服务器未回传过数值,临时客户端用
    /// </summary>
    public void SyncUserInfoTemp(int coinOrPoint,bool add,bool coin)
    {
        SyncUserInfo(coinOrPoint, add, coin);
    }

    void SyncUserInfo(int coinOrPoint, bool add, bool coin)
    {
        // Guests are skipped; for signed-in users the shared info object is changed in place and
        // then uploaded.
        if (!LoginSdkMgr.loginMgr.IsYouke())
        {
            LoginSdkMgr.loginMgr.info.type = add ? 1 :0 ;

            // Coin changes send the absolute amount with point set to 0. Point changes send the
            // value as given and leave coin at its last value. type is 1 when add is true,
            // otherwise 0.
            if (coin)
            {
                LoginSdkMgr.loginMgr.info.coin = Mathf.Abs(coinOrPoint);
                LoginSdkMgr.loginMgr.info.point = 0;
            }
            else
            {
                LoginSdkMgr.loginMgr.info.point = coinOrPoint;
            }
            SyncUserInfo(LoginSdkMgr.loginMgr.info);
        }
    }

    /// <summary>
    /// 上传用户信息
    /// </summary>
    public void SyncUserInfo(UserInfo info)
    {
        // Signing must come before reading postTime so that time matches the timestamp inside the
        // secret.
        info.secret = GetCurrentSecret(info.userid);
        info.time = postTime;

        string postUrl = "https://service.example/api/mohuan/userInfo";
        // JsonUtility serializes the public fields, encoded with the platform default encoding.
        byte[] postBytes = System.Text.Encoding.Default.GetBytes(JsonUtility.ToJson(info));
        StartCoroutine(UnityWebRequestPost(postUrl, postBytes, "userinfo"));

        Debug.Log("####################1");
    }

    /// <summary>
    /// 上传个人联系地址
    /// </summary>
    public void SendRewardContent(UserInfo info, string address1, string address2)
    {
        RewardContent rewardContent = new RewardContent();
        rewardContent.userid = info.userid;
        rewardContent.phone = address1;
        rewardContent.address = address2;
        rewardContent.secret = GetCurrentSecret(info.userid);
        rewardContent.time = postTime;

        string postUrl = "https://service.example/api/mohuan/setCantact";
        byte[] postBytes = System.Text.Encoding.Default.GetBytes(JsonUtility.ToJson(rewardContent));


        StartCoroutine(UnityWebRequestPost(postUrl, postBytes, "rewardcontent"));
    }


    /// <summary>
    /// 发出上传请求
    /// </summary>
    IEnumerator UnityWebRequestPost(string url, byte[] postBytes, string type)
    {
        // The type tag decides how a successful reply is parsed; other tags are only logged.
        UnityWebRequest request = new UnityWebRequest(url, "POST");
        request.uploadHandler = new UploadHandlerRaw(postBytes);
        request.downloadHandler = new DownloadHandlerBuffer();
        request.SetRequestHeader("Content-Type", "application/json");

        yield return request.SendWebRequest();

        // Network or HTTP failures only log a warning; no callback runs and nothing is retried.
        if (request.isNetworkError || request.isHttpError)
        {
            Debug.LogWarning(request.error);
        }
        else
        {
            Debug.Log("####################2");
            string result = request.downloadHandler.text;
            Debug.Log(result);

            if (type == "userinfo")
            {
                SyncUserInfoResponse r = JsonUtility.FromJson<SyncUserInfoResponse>(result);
                // A status of 1 means accepted: the server's coin and point replace the local
                // values before MagicDataMgr refreshes.
                if (r.status == 1)
                {
                    WUtil.SetCoin(r.coin);
                    WUtil.SetPoint(r.point);
                    MagicDataMgr.instance.SyncUserInfo();
                }
                Debug.Log("####################3");
            }
            else if (type == "rewardcontent")
            {
                RewardContentResponse r = JsonUtility.FromJson<RewardContentResponse>(result);
                if (r.status == 1)
                {
                    MagicDataMgr.instance.rewardPanel.AdressCallBack();
                }
            }
        }
        // Disposed on both branches, since this request is not in a using block.
        request.Dispose();

    }
    private class SyncUserInfoResponse
    {
        public int status;
        public string msg;
        public int coin;
        public int point;
    }

    private class RewardContentResponse
    {
        public int status;
        public string msg;
    }

    static bool updateInfoComplete = false;

    /// <summary>
    /// Raw JSON of the last leaderboard reply. It is static, so it is shared across instances and
    /// acts as the cache for UpdateRankListUI.
    /// </summary>
    public static string stringRankList;
    void SendRankList()
    {
        string url = "https://service.example/api/mohuan/leaderboard";
        StartCoroutine(GetRequest(url, OnRankList));
    }

    public static string stringLastWeekRankList;
    void SendLastWeekRank()
    {
        string url = "https://service.example/api/mohuan/lastWeek";
        StartCoroutine(GetRequest(url, OnLastWeekRank));
    }

    public void SendRewardInfo()
    {
        string url = "https://service.example/api/mohuan/prize";
        StartCoroutine(GetRequest(url, OnGetRewardInfo));
    }

    IEnumerator GetRequest(string url, System.Action<string> OnGetInfoCall = null)
    {
        using (UnityWebRequest webRequest = UnityWebRequest.Get(url))
        {
            yield return webRequest.SendWebRequest();
            // On failure the callback is not called, so the cache string stays empty and the next
            // Update call fetches again.
            if (webRequest.isHttpError || webRequest.isNetworkError)
            {
                Debug.LogWarning(webRequest.error + "\n" + webRequest.downloadHandler.text);
            }
            else
            {
                // Every caller in this class passes a callback.
                OnGetInfoCall.Invoke(webRequest.downloadHandler.text);
            }
        }
    }

    public void UpdateRankListUI()
    {
        // An empty cache starts a fetch whose callback renders the list; otherwise the cached
        // reply is rendered again without a request.
        if (string.IsNullOrEmpty(stringRankList))
        {
            SendRankList();
            return;
        }
        OnRankList(stringRankList);
    }

    void OnRankList(string info)
    {
        // The reply is cached whatever its status.
        stringRankList = info;
        Debug.Log("OnRankList"+info);
        if (JsonMapper.ToObject(info)["status"].ToString().Equals("1"))
        {
            JsonData root = JsonMapper.ToObject(info);
            JsonData userList = root["userList"];

            // The rank list is rebuilt from scratch. The player's rank defaults to the list size
            // plus "+" until their id is found; with 50 entries it reads 50+.
            MagicDataMgr.instance.acitivityPanel.RankUserInfos = new List<RankInfo>();
            MagicDataMgr.instance.acitivityPanel.SetMyRank(userList.Count.ToString() + "+");

            CompetitionProgress.Instance.CurrentWeek.text = userList.Count.ToString() + "+";
            bool have = false;
            int rankOffset = 0;
            for (int j = 0; j < userList.Count; j++)
            {
                RankInfo r = new RankInfo();
                r.RankPoint = (int)userList[j]["week_point"];
                r.RankNo = j + 1+rankOffset;
                r.RankName = userList[j]["name"].ToString();
                string userid = userList[j]["userid"].ToString();
                // A match on the signed-in id replaces that default with the 1-based position.
                // After CancelAuth, info is null and nothing matches.
                if (LoginSdkMgr.loginMgr.info != null && userid.Equals(LoginSdkMgr.loginMgr.info.userid))
                {
                    if (have)
                    {
                        Debug.Log("#######1##########" + j);
                        rankOffset = 0;
                        continue;
                    }
                    MagicDataMgr.instance.acitivityPanel.SetMyRank((j + 1).ToString());
                    CompetitionProgress.Instance.CurrentWeek.text = (j + 1).ToString();
                    Debug.Log("########2#########"+j);
                }

                // Entries are added in server order, including the player's own.
                MagicDataMgr.instance.acitivityPanel.RankUserInfos.Add(r);
            }

            MagicDataMgr.instance.acitivityPanel.ShowRankList();
        }
    }

    public void UpdateLastWeekRankUI()
    {
        if (string.IsNullOrEmpty(stringLastWeekRankList))
        {
            SendLastWeekRank();
            return;
        }
        OnLastWeekRank(stringLastWeekRankList);
    }

    void OnLastWeekRank(string info)
    {
        // Cached before the status check, as in OnRankList.
        stringLastWeekRankList = info;
        Debug.Log("OnLastWeekRank"+info);
        Debug.Log(JsonMapper.ToObject(info)["status"].ToString().Equals("1"));
        if (JsonMapper.ToObject(info)["status"].ToString().Equals("1"))
        {
            JsonData root = JsonMapper.ToObject(info);
            JsonData userList = root["userList"];
            // Starts with no reward and a mail rank one past the list length: 20 entries give rank
            // 21, shown as rank mail, and 100 entries give 101, shown as noRank with 100+.
            MagicDataMgr.instance.rewardPanel.SetRewardInfo(false);
            MagicDataMgr.instance.mailPanel.SetMyRank(userList.Count + 1);
            CompetitionProgress.Instance.TextLaskWeek.text = userList.Count.ToString() + "+";
            for (int j = 0; j < userList.Count; j++)
            {
                int week_point = (int)userList[j]["week_point"];
                string userid = userList[j]["userid"].ToString();
                // The first match sets the real 1-based rank and returns; index 0 also turns the
                // reward on.
                if (LoginSdkMgr.loginMgr.info != null && LoginSdkMgr.loginMgr.info.userid.Equals(userid))
                {
                    Debug.Log(week_point + " " + userid);
                    MagicDataMgr.instance.mailPanel.SetMyRank(j + 1);
                    CompetitionProgress.Instance.TextLaskWeek.text = (j + 1).ToString();
                    if (j == 0)
                    {
                        MagicDataMgr.instance.rewardPanel.SetRewardInfo(true);
                    }
                    return;
                }
            }
        }
    }

    void OnGetRewardInfo(string rinfo)
    {
        Debug.Log("OnGetRewardInfo" + rinfo);
        WinnerImgResponse winnerImgRes = JsonUtility.FromJson<WinnerImgResponse>(rinfo);
        // On status 1, shows the winner text, then downloads the image in a separate coroutine.
        if (winnerImgRes.status == 1)
        {
            MagicDataMgr.instance.acitivityPanel.ShowWinnerInfo(winnerImgRes.winner, winnerImgRes.name);
            StartCoroutine(GetRequestImage(winnerImgRes.image));
        }
    }

    private class WinnerImgResponse
    {
        public int status;
        public string msg;
        public string winner;
        public string name;
        public string image;
    }

    public IEnumerator GetRequestImage(string url)
    {
        UnityWebRequest uwr = new UnityWebRequest(url);
        // The true argument makes the texture readable; the image is shown only when the download
        // succeeds.
        DownloadHandlerTexture downloadTexture = new DownloadHandlerTexture(true);
        uwr.downloadHandler = downloadTexture;
        yield return uwr.SendWebRequest();
        Texture2D texture = null;
        if (!uwr.isNetworkError && !uwr.isHttpError)
        {
            texture = downloadTexture.texture;
            MagicDataMgr.instance.acitivityPanel.ShowWinImg(texture);
        }
        uwr.Dispose();
    }


}
