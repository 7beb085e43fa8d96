/// <summary>
/// PlayerPrefs key names. InitData appends config IDs to TuoLuoData and SceneSelect (e.g.
/// TuoLuoData3), while the bare SceneSelect key holds its own value.
/// </summary>
public static class DataInfos 
{
    public static string TuoLuoData = "TuoLuoData";
    public static string TuoLuoSelect = "TuoLuoSelect";
    public static string SceneSelect = "SceneSelect";

    public static string Player_total_gold = "Player_total_gold";
    public static string Player_total_reward = "Player_total_reward";
    public static string Player_Name = "Player_Name";
    public static string Player_level = "Player_level";

}
