/*
 * Checks the startup data layer. InitData must fill its name, gyro and scene tables and seed
 * player preferences without overwriting a gold total that is already stored. UserData must
 * round-trip its fields through its save file and fall back to defaults when that file cannot be
 * read. Each test starts from World.Fresh so that state left by earlier tests cannot leak in.
 */
using System.IO;
using Gyro;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class FoundationTests
    {
        [Fact]
        public void InitDataFillsItsTablesFromResourcesAndSeedsDefaultsOnce()
        {
            World.Fresh();
            // The tables are static, so they are emptied first to prove that OnInitData itself
            // fills them.
            InitData.cfg_nameBase_list.Clear();
            InitData.cfg_tuoluobase_list.Clear();
            InitData.cfg_scenebase_list.Clear();
            // A gold total stored before the call must still read 250 afterwards, which shows that
            // seeding leaves an existing value alone.
            PlayerPrefs.SetInt(DataInfos.Player_total_gold, 250);

            InitData.OnInitData();

            Assert.True(InitData.cfg_nameBase_list.ContainsKey(0));
            Assert.Equal(15, InitData.cfg_tuoluobase_list.Count);
            Assert.True(InitData.cfg_scenebase_list.ContainsKey(1));
            // The -1 default separates a missing key from a seeded 0, so reading 0 proves that the
            // key ending in 15 was written.
            Assert.Equal(0, PlayerPrefs.GetInt(DataInfos.TuoLuoData + 15, -1));
            Assert.Equal(1, PlayerPrefs.GetInt(DataInfos.Player_level));
            Assert.Equal(250, PlayerPrefs.GetInt(DataInfos.Player_total_gold));
        }

        [Fact]
        public void UserDataSavesLoadsAndFallsBackFromADamagedFile()
        {
            World.Fresh();
            UserData.Destroy();
            UserData.Create();
            UserData.Instance.AddCoins(120);
            UserData.Instance.AddGyro("2");
            UserData.Instance.EquipGyro("2");
            UserData.Instance.SetControlType(UserData.kControlTypePad);
            UserData.Instance.Save();

            UserData.Destroy();
            UserData.Create();
            Assert.Equal(120, UserData.Instance.GetCoins());
            Assert.Equal("2", UserData.Instance.GetEquippedGyroId());
            Assert.Equal(UserData.kControlTypePad, UserData.Instance.GetControlType());

            // Overwriting the save with a file too short for a full record makes Create fall back
            // to a fresh default state: 0 coins and gyro "1". It keeps none of the 120 coins saved
            // above.
            File.WriteAllBytes(UserData.DefaultFilePath, new byte[] { 3, 0, 0, 0, 9 });
            UserData.Destroy();
            UserData.Create();
            Assert.Equal(0, UserData.Instance.GetCoins());
            Assert.Equal("1", UserData.Instance.GetEquippedGyroId());
            UserData.Destroy();
        }
    }
}
