/*
 * At start, sends twelve test UserInfo records through NetworkMgr, with user ids Test0009 through
 * Test00020 and two alternating fixed names. The same object is reused for each send.
 */
using UnityEngine;

public class MyTestTT : MonoBehaviour
{
    public NetworkMgr NM;
    void Start()
    {
        NetworkMgr.UserInfo info = new NetworkMgr.UserInfo();
        info.coin = 0;
        info.type = 0;
        info.point = 100000;
        info.userid = "Test0008";
        info.channel = "qq";
        info.name = "活动已下架";
        info.name = "请更新APP版本";
        info.time = 1;
        info.secret = "";

        for (int i = 0; i < 12; i++)
        {
            info.userid = "Test000" + (i+9);
            info.name = i % 2 == 0 ? "活动已下架" : "请更新APP版本";
            NM.SyncUserInfo(info);
        }
    }


}
