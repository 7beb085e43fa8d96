namespace Gyro
{
    // Stored in an IntVariable as its int value (RoundResultUtility).
    public enum RoundResult
    {
        PlayerWin = 0,
        PlayerLose
    }
}
