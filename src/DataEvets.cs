/// <summary>
/// Rewarded-video event names: MyAdMgr broadcasts the base name plus the id given to PlayAD, so "1"
/// gives ads_rewardVideo_1.
/// </summary>
public static class DataEvets 
{
    public static string ads_rewardVideo_ = "ads_rewardVideo_";//激励视频
    public static string ads_rewardVideo_1 = "ads_rewardVideo_1";//激励视频
    public static string ads_rewardVideo_2 = "ads_rewardVideo_2";//激励视频
    public static string ads_rewardVideo_3 = "ads_rewardVideo_3";//激励视频

}
