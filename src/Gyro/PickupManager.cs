/*
 * Spawns and retires pickups for one round. GameManager creates one per round, sets the first
 * spawn delay, calls Tick each frame during play, and calls CleanUp at round end. Each spawn first
 * deactivates pickups not yet started, then places a random pickup at a random point other than
 * the previous one and schedules the next spawn. Inactive pickups are ended if they had started,
 * then cleaned up and dropped.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Gyro
{
    /// <summary>
    /// 物品管理
    /// </summary>
    public class PickupManager
    {
        /// <summary>
        /// 物品数据
        /// </summary>
        private PickupDatabase itemDatabase;
        /// <summary>
        /// 物品激发点
        /// </summary>
        private Transform[] itemSpawnPoints;
        /// <summary>
        /// 物品激发间隔
        /// </summary>
        public float itemSpawnInterval = 20f;
        /// <summary>
        /// 下一个物品激发时间
        /// </summary>
        private float nextItemSpawnTime;
        /// <summary>
        /// 当前物品列表
        /// </summary>
        private List<Pickup> currentItems = new List<Pickup>();
        /// <summary>
        /// 前一个激发索引
        /// </summary>
        private int previousSpawnIndex = -1;

        /// <summary>
        /// 物品管理构造
        /// </summary>
        /// <param name="database">Database.</param>
        /// <param name="spawnPoints">Spawn points.</param>
        public PickupManager(PickupDatabase database, Transform[] spawnPoints)
        {
            //物品数据
            itemDatabase = database;
            //激活点
            itemSpawnPoints = spawnPoints;
        }

        /// <summary>
        /// 设置第一次激发时间
        /// </summary>
        /// <param name="firstSpawnTime">First spawn time.</param>
        public void SetFirstSpawn(float firstSpawnTime)
        {
            //设置第一次激发时间
            nextItemSpawnTime = Time.time + firstSpawnTime;
        }

        /// <summary>
        /// 清除
        /// </summary>
        public void CleanUp()
        {
            //清除前一个物品
            ClearPreviousItem();

            //清除管理列表
            List<Pickup> removalList = new List<Pickup>();
            // Only pickups already inactive are removed; a pickup that is still active stays in
            // the list.
            foreach(Pickup item in currentItems)
            {
                if(!item.active)
                {
                    removalList.Add(item);
                }
            }
            // Removal uses a second list because changing currentItems while a foreach walks it
            // would throw.
            foreach(Pickup item in removalList)
            {
                item.CleanUp();
                currentItems.Remove(item);
            }
        }

        /// <summary>
        /// 每帧更新物品
        /// </summary>
        public void Tick()
        {
            List<Pickup> removalList = new List<Pickup>();
            //遍历物品列表
            foreach(Pickup item in currentItems)
            {
                // Each pickup advances its own state first, so one that finishes during this Tick
                // is removed in the same frame.
                item.Tick();

                //物品结束应用
                if(!item.active)
                {
                    removalList.Add(item);
                }
            }

            foreach(Pickup item in removalList)
            {
                //开始后处理
                if( item.started)
                {
                    // Ended is called only for started pickups, so one deactivated before use is
                    // cleaned up without it.
                    item.Ended();
                }
                item.CleanUp();
                currentItems.Remove(item);
            }

            //当前时间大于物品激发时间，则清除以前的物品，激发物品
            if(Time.time > nextItemSpawnTime)
            {
                // Pickups not yet started are deactivated and are dropped on a later Tick once
                // they report inactive.
                ClearPreviousItem();
                //激发物品
                SpawnItem();
            }
        }

        /// <summary>
        /// 清除前一个物品
        /// </summary>
        private void ClearPreviousItem()
        {
            //如果有物品，则清除
            if(currentItems.Count > 0)
            {
                foreach(Pickup item in currentItems)
                {
                    //激发但是没有应用的物品则停用
                    if(!item.started)
                    {
                        // Started pickups are left running so their effect can finish.
                        item.Deactivate();
                    }
                }
            }
        }

        /// <summary>
        /// 激发物品
        /// </summary>
        private void SpawnItem()
        {
            int rndSpawnIndex;
            //取出随机的激发点
            do
            {
                // Draws again while the result repeats the previous point, so consecutive spawns
                // differ. With 3 points and a previous index of 1, the result is 0 or 2. With a
                // single point the loop exits at once and that point is reused.
                rndSpawnIndex = UnityEngine.Random.Range(0, itemSpawnPoints.Length);
            }while (rndSpawnIndex == previousSpawnIndex && itemSpawnPoints.Length > 1);
            previousSpawnIndex = rndSpawnIndex;

            Transform spawn = itemSpawnPoints[rndSpawnIndex];
            //创造出一个物品，从数据库随机提取
            Pickup item = GameObject.Instantiate(itemDatabase.GetRandomPickup(), spawn.position, Quaternion.identity);
            // Tracked so that Tick, ClearPreviousItem and CleanUp can reach this pickup later.
            currentItems.Add(item);

            //预设下一次指定时间
            ScheduleNextSpawn();
        }

        /// <summary>
        /// 预设下一次指定时间
        /// </summary>
        private void ScheduleNextSpawn()
        {
            // Counted from the spawn moment, so spawns are itemSpawnInterval seconds apart after
            // the first one.
            nextItemSpawnTime = Time.time + itemSpawnInterval;
        }
    }
}
