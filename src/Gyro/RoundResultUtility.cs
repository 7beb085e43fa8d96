/*
 * Stores a RoundResult in an IntVariable as its int value and compares that value with PlayerWin,
 * keeping writer and reader on one encoding.
 */
using Fancy;
using UnityEngine;
using UnityEngine.UI;

namespace Gyro
{
    public class RoundResultUtility
    {
        public static void SetResultValue(IntVariable result, RoundResult value)
        {
            result.SetValue((int)value);
        }

        public static bool DoesPlayerWin(IntVariable result)
        {
            return result.Value == (int)RoundResult.PlayerWin;
        }
    }
}
