/*
 * Tracks one game's players and score in plain C#. CreateFromSettings pairs each configured player
 * with a state, and Init resets the shared round counter and tallies. Each round then goes through
 * OnBeginRound, repeated ShouldFinishRound polls, and OnEndRound. A player counts as alive while
 * its gyro object exists and is active. Wins and losses add up until ShouldFinishGame sees either
 * side reach a majority of three rounds.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Fancy;

namespace Gyro
{
    /// <summary>
    /// 游戏状态
    /// </summary>
    public class GameState
    {
        /// <summary>
        /// 玩家状态
        /// </summary>
        public class PlayerState
        {
            /// <summary>
            /// 玩家信息
            /// </summary>
            public GameSettings.PlayerInfo playerInfo;
            /// <summary>
            /// 陀螺
            /// </summary>
            public GyroController gyro;

            /// <summary>
            /// 是否存活
            /// </summary>
            public bool IsAlive
            {
                // Unity's bool conversion is false for null or destroyed objects, so a missing,
                // destroyed or deactivated gyro all count as dead.
                get { return gyro && gyro.gameObject.activeSelf; }
            }
        }

        /// <summary>
        /// The player states.
        /// </summary>
        public List<PlayerState> playerStates;
        /// <summary>
        /// 回合数变量
        /// </summary>
        public IntVariable roundNumber;

        /// <summary>
        /// 玩家胜场
        /// </summary>
        private int m_PlayerWins; // player
        /// <summary>
        /// 玩家负场
        /// </summary>
        private int m_PlayerLoses; // computer

        /// <summary>
        /// 最大回合次数
        /// </summary>
        private int m_MaxRoundNumber;

        /// <summary>
        /// 通过设置创建游戏状态
        /// </summary>
        /// <returns>The from settings.</returns>
        /// <param name="settings">Settings.</param>
        public static GameState CreateFromSettings(GameSettings settings)
        {
            GameState gameState = new GameState();
            gameState.playerStates = new List<PlayerState>();
            foreach (GameSettings.PlayerInfo info in settings.playerList)
            {
                // The gyro stays null here, and IsAlive is false until it is assigned.
                gameState.playerStates.Add(new GameState.PlayerState { playerInfo = info });
            }

            // Fixed at three regardless of the settings, so a game ends once either side has two
            // round results.
            gameState.m_MaxRoundNumber = 3;
            return gameState;
        }

        /// <summary>
        /// 初始化游戏
        /// </summary>
        /// <param name="round">Round.</param>
        public void Init(IntVariable round)
        {
            roundNumber = round;
            // The reset is written into the passed variable, so its other readers see it.
            // OnBeginRound then counts up from 0, which makes the first round 1.
            roundNumber.SetValue(0);
            m_PlayerWins = 0;
            m_PlayerLoses = 0;
        }

        /// <summary>
        /// 按玩家信息获取玩家状态
        /// </summary>
        /// <param name="playerInfo">Player info.</param>
        public PlayerState this[GameSettings.PlayerInfo playerInfo]
        {
            // Matches by reference and returns null when no state holds this player info.
            get { return playerStates.FirstOrDefault(p => p.playerInfo == playerInfo); }
        }

        /// <summary>
        /// 按陀螺获取玩家状态
        /// </summary>
        /// <param name="gyro">Gyro.</param>
        public PlayerState this[GyroController gyro]
        {
            // Matches by reference and returns null when no state holds this gyro.
            get { return playerStates.FirstOrDefault(p => p.gyro == gyro); }
        }

        /// <summary>
        /// 相应回合开始事件
        /// </summary>
        public void OnBeginRound ()
        {
            roundNumber.ApplyChange(1);
        }

        /// <summary>
        /// 相应回合结束事件
        /// </summary>
        /// <returns>The end round.</returns>
        public GyroController OnEndRound()
        {
            // The first survivor in player-list order decides the round; when several are alive,
            // only that first one is credited.
            PlayerState firstState = playerStates.FirstOrDefault( t => t.IsAlive);
            //如果有陀螺存活
            if(firstState != null)
            {
                //如果玩家的陀螺是大脑为玩家，则为玩家胜利，否则对方胜利
                if (firstState.playerInfo.brain == GameSettings.GyroBrain.Player)
                {
                    m_PlayerWins++;
                }
                else
                {
                    m_PlayerLoses++;
                }
            }else
            {
                // A round with no survivor counts as a loss for the player.
                m_PlayerLoses++;
            }

            //如果没有存活的陀螺
            if(firstState == null)
            {
                return null;
            }
            return firstState.gyro;
        }

        /// <summary>
        /// 是否应该结束当前回合
        /// </summary>
        /// <returns><c>true</c>, if finish round was shoulded, <c>false</c> otherwise.</returns>
        public bool ShouldFinishRound()
        {
            //玩家的陀螺
            PlayerState playerState = playerStates.FirstOrDefault(t => t.playerInfo.brain == GameSettings.GyroBrain.Player);
            //如果玩家陀螺死了，则应该结束
            if(playerState == null || !playerState.IsAlive)
            {
                // Ends the round as soon as the player's gyro is gone, even with several AI gyros
                // left, and at once if the list has no Player brain.
                return true;
            }
            //返回存活的陀螺是否小于等于1
            return playerStates.Count(p => p.IsAlive) <= 1;
        }

        public bool ShouldFinishGame()
        {
            // The majority needed is 3/2f = 1.5, rounded up to 2.
            int neededMatchNum = Mathf.CeilToInt(m_MaxRoundNumber/2f);
            //输赢一方的场次只要达到最大回合数的一半，则应该结束游戏
            if(m_PlayerWins >= neededMatchNum || m_PlayerLoses >= neededMatchNum)
            {
                return true;
            }
            return false;
        }
    }
}
