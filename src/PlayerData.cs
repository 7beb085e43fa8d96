/*
 * Create-menu asset holding effect prefabs plus defaults: player_level 1 and single_gold 500.
 */
using UnityEngine;


[CreateAssetMenu(fileName = "PlayerData", menuName = "Assets/Data/playerdata")]
public class PlayerData : ScriptableObject
{
    [Header("特效")]
    public GameObject difang_tuowei;
    public GameObject pengzhuang_huohua;
    public GameObject wofang_tuowei;
    public GameObject shengli;


    public int player_level = 1;

    public int single_gold = 500;
}
