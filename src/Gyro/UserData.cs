/*
 * Player save-data singleton holding coins, owned gyros and stages with selected indices, stage
 * ease level, the no-ads flag, control type and ftueLevel. It also has volume fields that Save and
 * Load do not touch. Create must run before Instance is used; it loads persistentDataPath/save.bin
 * or writes a fresh file. Save writes a versioned binary stream in a fixed field order. Load reads
 * the same order, skips blocks that older versions lack, and starts a new save on any read error.
 */
using System.IO;
using System.Collections.Generic;
using UnityEngine;

namespace Gyro
{
    public class UserData
    {
        public const int kControlTypeRotate = 0;
        public const int kControlTypePad = 1;

        public float masterVolume = float.MinValue;
        public float musicVolume = float.MinValue;
        public float masterSFXVolume = float.MinValue;

        protected static UserData s_Instance;
        /// <summary>
        /// Written as the first int of the file; Load branches on it.
        /// </summary>
        protected static int s_Version = 3;

        public static UserData Instance => s_Instance;

        public static string DefaultFilePath => Application.persistentDataPath + "/save.bin";

        protected string saveFilePath;

        private int _coins;
        private int _equippedGyro;
        private int _selectedStage;
        private int _stageEaseLevel;
        private bool _noAdsUnlocked;
        private int _controlType;
        
        /// <summary>
        /// _gyros starts empty and _stages starts with "1", until NewSaveFile or Load replaces
        /// them.
        /// </summary>
        private List<string> _gyros = new List<string>();
        private List<string> _stages = new List<string> { "1" };
        
        public int ftueLevel;

        #region Coins

        //store coins value
        public int GetCoins()
        {
            return _coins;
        }

        public void AddCoins(int count)
        {
            // No range checks are made here, so callers must make sure a subtraction is covered.
            _coins += count;
        }

        public void SubtractCoins(int count)
        {
            _coins -= count;
        }

        #endregion
        #region Gyros

        public void AddGyro(string gyroId)
        {
            // Duplicates are ignored and new ids are appended, so the stored indices keep pointing
            // at the same ids.
            if (!_gyros.Contains(gyroId)) {
                _gyros.Add(gyroId);
            }
        }
        
        //get the id of the gyro that is equipped
        public string GetEquippedGyroId()
        {
            // The equipped gyro is stored as an index into _gyros, not as an id.
            return _gyros[_equippedGyro];
        }

        public bool CanEquipGyro(string gyroId)
        {
            return _gyros.Contains(gyroId);
        }

        //equip the gyro by the specified id
        //return true if the item has been equip successfully
        public bool EquipGyro(string gyroId)
        {
            // An unknown id leaves the current selection unchanged and returns false.
            for (var i = 0; i < _gyros.Count; ++i) {
                if (_gyros[i] == gyroId) {
                    _equippedGyro = i;
                    return true;
                }
            }
            return false;
        }

        public void DebugPrintOwnedGyros()
        {
            var result = "";
            foreach (var gyroId in _gyros) {
                // The output keeps a trailing ", " after the last id.
                result += gyroId + ", ";
            }
            Debug.Log("Owned gyros: " + result);
        }

        #endregion
        #region Stage

        public void AddStage(string id)
        {
            if (!_stages.Contains(id)) {
                _stages.Add(id);
            }
        }

        public string GetSelectedStageId()
        {
            return _stages[_selectedStage];
        }

        public bool CanSelectStage(string id)
        {
            return _stages.Contains(id);
        }

        public bool SelectStage(string id)
        {
            for (var i = 0; i < _stages.Count; ++i) {
                if (_stages[i] == id) {
                    _selectedStage = i;
                    return true;
                }
            }
            return false;
        }

        public void DebugPrintOwnedStages()
        {
            var result = "";
            foreach (var id in _stages) {
                result += id + ", ";
            }
            Debug.Log("Owned stages: " + result);
        }

        #endregion
        #region Stage Parameters

        public int GetStageEaseLevel()
        {
            return _stageEaseLevel;
        }

        public void SetStageEaseLevel(int level)
        {
            _stageEaseLevel = level;
        }

        //get the stage information
        public string GetStageInformation()
        {
            // Example: stage "3" at ease level 2 gives "id_3_lvl_2".
            return string.Format("id_{0}_lvl_{1}", GetSelectedStageId(), GetStageEaseLevel());
        }

        #endregion
        #region NO ADS

        public bool IsNoAdsUnlocked()
        {
            return _noAdsUnlocked;
        }

        public void UnlockNoAds()
        {
            _noAdsUnlocked = true;
        }

        #endregion

        #region Control Type

        public int GetControlType()
        {
            return _controlType;
        }

        public void SetControlType(int type)
        {
            _controlType = type;
        }
        
        #endregion
        
        public static void Create()
        {
            // A second Create keeps the existing instance and does not reload.
            if (s_Instance != null) return;

            s_Instance = new UserData();
            
            // Load and Save open DefaultFilePath directly rather than this field.
            s_Instance.saveFilePath = DefaultFilePath;
            
            if (File.Exists(s_Instance.saveFilePath)) {
                s_Instance.Load();
            }
            else {
                s_Instance.NewSaveFile();
            }
        }

        public static void Destroy()
        {
            s_Instance = null;
        }

        /// <summary>
        /// Resets to gyro "1" and stage "1" selected, zero coins, rotate control and no no-ads. It
        /// then writes the file at once, overwriting any existing save.
        /// </summary>
        public void NewSaveFile()
        {
            _gyros.Clear();
            _gyros.Add("1");
            _equippedGyro = 0;

            _stages.Clear();
            _stages.Add("1");
            _selectedStage = 0;

            _coins = 0;
            _equippedGyro = 0;
            _controlType = kControlTypeRotate;
            ftueLevel = 0;
            _noAdsUnlocked = false;

            Save();
        }
        
        #region Save/Load

        public void Load()
        {
            // The file is opened outside the try block, so a failure to open reaches the caller
            // instead of creating a new save.
            var reader = new BinaryReader(new FileStream(DefaultFilePath, FileMode.Open));
            try {
                var version = reader.ReadInt32();
                
                _coins = reader.ReadInt32();

                _gyros.Clear();
                var gyroCount = reader.ReadInt32();
                for (var i = 0; i < gyroCount; ++i) {
                    _gyros.Add(reader.ReadString());
                }

                _equippedGyro = reader.ReadInt32();

                // Version 1 files have no stage block, so _stages keeps its current contents.
                // Version 2 files have no ease level. For example, a version 2 file is read as
                // coins, gyros, equipped index, stages, selected index, then flag, control type
                // and ftueLevel.
                if (version >= 2) {
                    _stages.Clear();
                    var stageCount = reader.ReadInt32();
                    for (var i = 0; i < stageCount; ++i) {
                        _stages.Add(reader.ReadString());
                    }

                    _selectedStage = reader.ReadInt32();
                }

                if (version >= 3) {
                    _stageEaseLevel = reader.ReadInt32();
                }

                _noAdsUnlocked = reader.ReadBoolean();

                _controlType = reader.ReadInt32();

                ftueLevel = reader.ReadInt32();
                
                reader.Close();
            }
            catch (System.Exception e) {
                Debug.LogError(e);
                reader.Close();
                NewSaveFile();
            }
        }

        public void Save()
        {
            // FileMode.Create truncates an existing file. Strings are length-prefixed, matching
            // ReadString in Load.
            using (var stream = new BinaryWriter(new FileStream(DefaultFilePath, FileMode.Create))) {
                // The current version and every block are always written, so an older file loaded
                // earlier is upgraded on the next Save.
                stream.Write(s_Version);

                stream.Write(_coins);

                stream.Write(_gyros.Count);
                foreach (var gyroId in _gyros) {
                    stream.Write(gyroId);
                }
                stream.Write(_equippedGyro);

                stream.Write(_stages.Count);
                foreach (var stageId in _stages) {
                    stream.Write(stageId);
                }
                stream.Write(_selectedStage);

                stream.Write(_stageEaseLevel);

                stream.Write(_noAdsUnlocked);

                stream.Write(_controlType);

                stream.Write(ftueLevel);
                
                stream.Close();
            }
        }

        #endregion
    }
}
