using UnityEngine;
/// <summary>
/// 友盟数据统计
/// </summary>
public class UmengData : MonoBehaviour
{
    string appkey;
    string platform;
    // Start is called before the first frame update
    void Start()
    {
        appkey = "YOUR_UMENG_APPKEY";
        // The platform name is Android whatever the build target.
        platform = "Android";
    }


}
