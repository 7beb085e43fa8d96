namespace Gyro
{
    // Placement numbers passed to FancyMob.ShowRewardedVideoAd.
    public enum RewardedVideoAdPlacement
    {
        RewardedVideo_Coins
    }
}
