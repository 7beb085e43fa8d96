using System;
using UnityEngine;

/// <summary>
/// Which tops, desks and launchers of the my-toys panel are owned, saved as comma strings with one
/// entry per item ("1" owned, "0" not; item 0 is owned from the start). Each button has a lock mark
/// shown while its item is not owned and a mark on the item in use (ToyMgr's toyui, deskui and
/// fasheqiui choices).
/// </summary>
public class ToyBtnState : MonoBehaviour
{
    public GameObject[] toyLocks, deskLocks, gunLocks;
    public GameObject[] toyUses, deskUses, gunUses;

    const string ToyKey = "toyBtnData";
    const string DeskKey = "deskBtnData";
    const string GunKey = "gunBtnData";

    public void Init()
    {
        Show(GetToyData(), toyLocks, toyUses, PlayerPrefs.GetInt("toyui", -1));
        Show(GetDeskData(), deskLocks, deskUses, PlayerPrefs.GetInt("deskui", 0));
        Show(GetGUnData(), gunLocks, gunUses, PlayerPrefs.GetInt("fasheqiui", 0));
    }

    public string[] GetToyData()
    {
        return Load(ToyKey, toyLocks.Length);
    }

    public string[] GetDeskData()
    {
        return Load(DeskKey, deskLocks.Length);
    }

    public string[] GetGUnData()
    {
        return Load(GunKey, gunLocks.Length);
    }

    public void SetToyUIstate(int index)
    {
        Own(ToyKey, index, toyLocks.Length);
        Show(GetToyData(), toyLocks, toyUses, PlayerPrefs.GetInt("toyui", -1));
    }

    public void SetToyDeskstate(int index)
    {
        Own(DeskKey, index, deskLocks.Length);
        Show(GetDeskData(), deskLocks, deskUses, PlayerPrefs.GetInt("deskui", 0));
    }

    public void SetToyGunstate(int index)
    {
        Own(GunKey, index, gunLocks.Length);
        Show(GetGUnData(), gunLocks, gunUses, PlayerPrefs.GetInt("fasheqiui", 0));
    }

    // The saved entries, padded with "0" to at least count.
    static string[] Load(string key, int count)
    {
        string[] saved = PlayerPrefs.GetString(key, "1").Split(',');
        string[] data = new string[Math.Max(saved.Length, count)];
        for (int i = 0; i < data.Length; i++)
        {
            data[i] = i < saved.Length ? saved[i] : "0";
        }
        return data;
    }

    static void Own(string key, int index, int count)
    {
        string[] data = Load(key, Math.Max(count, index + 1));
        data[index] = "1";
        PlayerPrefs.SetString(key, string.Join(",", data));
    }

    static void Show(string[] data, GameObject[] locks, GameObject[] uses, int inUse)
    {
        for (int i = 0; i < locks.Length; i++)
        {
            locks[i].SetActive(data[i] != "1");
        }
        for (int i = 0; i < uses.Length; i++)
        {
            uses[i].SetActive(i == inUse);
        }
    }
}
