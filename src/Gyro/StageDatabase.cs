/*
 * A list asset of StageInfo entries, looked up by position or by id; misses give null or -1
 * instead of an exception.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Gyro
{
    [CreateAssetMenu(menuName = "Stage/Stage Database")]
    public class StageDatabase : ScriptableObject
    {
        public List<StageInfo> stageList;

        public int Count
        {
            get { return stageList.Count; }
        }

        // Null when index is out of range.
        public StageInfo GetEntry(int index)
        {
            if (index < 0 || index >= stageList.Count)
            {
                return null;
            }
            return stageList[index];
        }

        // -1 when no stage has this id.
        public int GetIndex(string id)
        {
            for (int i = 0; i < stageList.Count; i++)
            {
                // Null slots are skipped and the lowest index wins when two stages share an id, so
                // GetEntry with the result returns that stage.
                if (stageList[i] && stageList[i].id == id)
                {
                    return i;
                }
            }
            return -1;
        }
    }
}
