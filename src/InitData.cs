/*
 * Loads three JSON config tables from Resources into static ID-keyed dictionaries and seeds
 * PlayerPrefs defaults. Each table loads only while its dictionary is empty, so repeat calls
 * neither reload files nor re-add keys. NameBase, TuoLuoBase and SceneBase mirror the JSON rows,
 * and JsonConfigs is the root object each file is parsed into.
 */
using System.Collections.Generic;
using UnityEngine;




public class InitData : MonoBehaviour
{
    /// <summary>
    /// Static, so the tables are shared by every InitData instance and persist across scene loads;
    /// keys are row IDs.
    /// </summary>
    public static Dictionary<int, NameBase> cfg_nameBase_list = new Dictionary<int, NameBase>();

    public static Dictionary<int, TuoLuoBase> cfg_tuoluobase_list = new Dictionary<int, TuoLuoBase>();

    public static Dictionary<int, SceneBase> cfg_scenebase_list = new Dictionary<int, SceneBase>();

    public static void OnInitData()
    {
        if (cfg_nameBase_list.Count == 0)
        {
            TextAsset txt = Resources.Load("DataConfigs/NameBase", typeof(TextAsset)) as TextAsset;
            if (txt.text != null)
            {
                // Every file is parsed into the same JsonConfigs root, so only the list named
                // after that file's table is filled and the other lists stay null.
                JsonConfigs data = Newtonsoft.Json.JsonConvert.DeserializeObject<JsonConfigs>(txt.text);
                foreach (var entry in data.NameBase)
                {
                    // Dictionary.Add throws on a repeated key, so IDs must be unique within a
                    // file.
                    cfg_nameBase_list.Add(entry.ID, entry);
                }

            }
        }
        if (cfg_tuoluobase_list.Count == 0)
        {
            TextAsset txt = Resources.Load("DataConfigs/TuoLuoBase", typeof(TextAsset)) as TextAsset;
          
            if (txt.text != null)
            {
                JsonConfigs data = Newtonsoft.Json.JsonConvert.DeserializeObject<JsonConfigs>(txt.text);
                foreach (var entry in data.TuoLuoBase)
                {
                    cfg_tuoluobase_list.Add(entry.ID, entry);
                    // Per-item key such as TuoLuoData2 starts at 0; the HasKey check keeps a saved
                    // value from being reset on later launches.
                    if (!PlayerPrefs.HasKey(DataInfos.TuoLuoData + entry.ID))
                    {
                        PlayerPrefs.SetInt(DataInfos.TuoLuoData + entry.ID, 0);
                    }
                }

            }
        }
        if (cfg_scenebase_list.Count == 0)
        {
            TextAsset txt = Resources.Load("DataConfigs/SceneBase", typeof(TextAsset)) as TextAsset;
            
            if (txt.text != null)
            {
                JsonConfigs data = Newtonsoft.Json.JsonConvert.DeserializeObject<JsonConfigs>(txt.text);
                foreach (var entry in data.SceneBase)
                {
                    cfg_scenebase_list.Add(entry.ID, entry);
                    // Same per-ID pattern for scenes, e.g. SceneSelect1 set to 0, separate from
                    // the bare SceneSelect key below.
                    if (!PlayerPrefs.HasKey(DataInfos.SceneSelect + entry.ID))
                    {
                        PlayerPrefs.SetInt(DataInfos.SceneSelect + entry.ID, 0);
                    }
                }

            }
        }
        // The remaining keys are written only when absent, so saved progress survives; both
        // selection keys default to 1.
        if (!PlayerPrefs.HasKey(DataInfos.TuoLuoSelect))
        {
            PlayerPrefs.SetInt(DataInfos.TuoLuoSelect, 1);
        }
        if (!PlayerPrefs.HasKey(DataInfos.SceneSelect))
        {
            PlayerPrefs.SetInt(DataInfos.SceneSelect, 1);
        }
        if (!PlayerPrefs.HasKey(DataInfos.Player_total_gold))
        {
            PlayerPrefs.SetInt(DataInfos.Player_total_gold, 0);
        }
        if (!PlayerPrefs.HasKey(DataInfos.Player_total_reward))
        {
            PlayerPrefs.SetInt(DataInfos.Player_total_reward, 0);
        }
        if (!PlayerPrefs.HasKey(DataInfos.Player_Name))
        {
            PlayerPrefs.SetString(DataInfos.Player_Name, "输入名字");
        }
        if (!PlayerPrefs.HasKey(DataInfos.Player_level))
        {
            PlayerPrefs.SetInt(DataInfos.Player_level, 1);
        }

    }
}
public class NameBase
{
    public int ID { get; set; }
    public string Name_zh { get; set; }
}
public class TuoLuoBase
{
    public int ID { get; set; }
    public string Name { get; set; }
    public string Name_icon { get; set; }
    public int Price { get; set; }
}
public class SceneBase
{
    public int ID { get; set; }
    public string Name { get; set; }
    public string Icon { get; set; }
    public int Price { get; set; }
}
public class JsonConfigs
{
    public JsonConfigs() { }
    public List<NameBase> NameBase { get; set; }
    public List<TuoLuoBase> TuoLuoBase { get; set; }
    public List<SceneBase> SceneBase { get; set; }
}
