/*
 * Picks one spawn transform per player from this object's children. Setup must run before
 * GetSpawnPoint, and indices follow the player-list order. Equal counts map children in order.
 * Extra children are handled only for two or three players, and too few children are only logged.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Gyro
{
    public class SpawnManager : MonoBehaviour
    {
        private Transform[] m_Points;

        /// <summary>
        /// 配置生成数据
        /// </summary>
        /// <param name="playerList">玩家信息列表</param>
        public void Setup(List<GameSettings.PlayerInfo> playerList)
        {
            // The array is sized to the player count; any slot left unfilled by the cases below
            // stays null.
            m_Points = new Transform[playerList.Count];
            //子对象数量
            int childCount = transform.childCount;


            //如果子对象数量与玩家信息列表数量一样，则按顺序取点
            if (childCount == m_Points.Length )
            {
                for (int i = 0; i < m_Points.Length; i++)
                {
                    m_Points[i] = transform.GetChild(i);
                }


                return;
            }

            //如果孩子数量大于玩家数量
            if (childCount > m_Points.Length)
            {
                //如果玩家为2，则取前两个点
                if (m_Points.Length == 2)
                {
                    m_Points[0] = transform.GetChild(0);
                    m_Points[1] = transform.GetChild(1);
                    return;
                }

                //如果玩家是3
                if (m_Points.Length == 3)
                {
                    m_Points[0] = transform.GetChild(0);
                    // Children 2 and 3 are pulled toward child 1. Each gets 70% of its own local
                    // position plus 30% of child 1's, and the mean of both Euler angles. For
                    // example, (4,0,0) and (0,0,2) give (2.8,0,0.6). The child transforms
                    // themselves are changed, so calling Setup again blends them further.
                    m_Points[1] = MergeTransform(transform.GetChild(2), transform.GetChild(1));
                    m_Points[2] = MergeTransform(transform.GetChild(3), transform.GetChild(1));
                    return;
                }

                // One player, or more than three players, with extra children leaves every slot
                // null.
                Debug.LogError("Unhandle situation. Player count: " + m_Points.Length);
                return;
            }

            //孩子数量小于玩家数量，出错
            if (childCount < m_Points.Length)
            {
                // With too few children, every slot stays null after this log.
                Debug.LogError("Spawn point is not enough.");
            }

        }

        /// <summary>
        /// 获取陀螺生成点
        /// </summary>
        /// <returns>The spawn point.</returns>
        /// <param name="index">Index.</param>
        public Transform GetSpawnPoint(int index)
        {
            // The index must be below the player count passed to Setup.
            return m_Points[index];
        }

        private Transform MergeTransform(Transform to, Transform merge)
        {
            to.localPosition = to.localPosition * 0.7f +  merge.localPosition * 0.3f;
            to.localEulerAngles = to.localEulerAngles * 0.5f + merge.localEulerAngles * 0.5f;

            return to;
        }
    }
}
