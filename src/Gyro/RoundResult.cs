namespace Gyro
{
    // Stored in an IntVariable; RoundResultUtility reads 0 as a win.
    public enum RoundResult
    {
        PlayerWin = 0,
        PlayerLose
    }
}
