using UnityEngine;
using Fancy;

namespace Gyro
{
    /// <summary>
    /// 金币管理器
    /// </summary>
    public class CoinManager : MonoBehaviour
    {
        /// <summary>
        /// 金币激发间隔
        /// </summary>
        public float coinSpawnInteval = 30f;
        /// <summary>
        /// 金币预设
        /// </summary>
        public GameObject coinPrefab;
        /// <summary>
        /// 收集的金币变量
        /// </summary>
        public IntVariable collectCoinCount;

        /// <summary>
        /// 是否可以激发
        /// </summary>
        private bool _canSpawn;
        /// <summary>
        /// 激发金币的时间
        /// </summary>
        private float _spawnCoinTime;
        /// <summary>
        /// 激发点
        /// </summary>
        private Transform[] _spawnPoints;

        /// <summary>
        /// 准备开始新的游戏
        /// </summary>
        public void PrepareForNewGame()
        {
            //收集的金币为0
            collectCoinCount.SetValue(0);
            //加载激发点
            LoadSpawnPoints();
        }

        /// <summary>
        /// 开始激发
        /// </summary>
        public void StartSpawning()
        {
            _canSpawn = true;
            //预设下次激发时间
            ScheduleNextSpawn();
        }

        /// <summary>
        /// 停止激发
        /// </summary>
        public void StopSpawning()
        {
            _canSpawn = false;
        }

        /// <summary>
        /// 加载激发点
        /// </summary>
        private void LoadSpawnPoints()
        {
            //根据标签获取游戏对象
            GameObject coinSpawn = GameObject.FindGameObjectWithTag(Tags.CoinSpawn);
            if (coinSpawn)
            {
                //读取游戏对象下所有节点
                _spawnPoints = Utilities.LoadChildren(coinSpawn.transform);
            }
            else
            {
                Debug.LogError("Failed to get CoinSpawn GameObject!");
            }
        }

        /// <summary>
        /// 预设下次激发时间
        /// </summary>
        private void ScheduleNextSpawn()
        {
            _spawnCoinTime = Time.time + coinSpawnInteval;
        }

        /// <summary>
        /// 激发
        /// </summary>
        private void SpawnCoin()
        {
            Vector3 pos = Vector3.zero;

            //随机选择一个激发点，位置等于激发点的位置
            if (_spawnPoints != null)
            {
                pos = _spawnPoints[Random.Range(0, _spawnPoints.Length)].position;
            }

            Instantiate(coinPrefab, pos, Quaternion.identity);
        }

        /// <summary>
        /// 更新
        /// </summary>
        void Update()
        {
            //可以激发，且当前时间超过激发时间，则开始激发
            if(_canSpawn && Time.time > _spawnCoinTime)
            {
                //开始激发
                SpawnCoin();
                //预设下次激发时间
                ScheduleNextSpawn();
            }
        }
    }
}
