/*
 * Singleton tracking the daily login streak, the last bonus date and two ad counters, stored in
 * PlayerPrefs. The instance loads from PlayerPrefs when the class is first used. Mutators change
 * memory only, so callers must call Save to persist. Dates are written as invariant-culture short
 * dates, which drops the time of day.
 */
using System;
using System.Globalization;
using UnityEngine;

using Fancy;

namespace Gyro
{
    public class LoginData
    {
        /// <summary>
        /// The login streak is capped at 7 days.
        /// </summary>
        public const int kMaxDays = 7;
        public const int kMaxRewardAdsPerDay = 50;
        public const int kMaxCoinAdsPerDay = 5;
        
        private static readonly LoginData s_Instance = new LoginData();

        private const string kLoginDaysKey = "LoginDays";
        private const string kLastLoginKey = "LastLogin";
        private const string kLastBonusKey = "LastBonus";
        private const string kRewardAdsCountKey = "RewardAdsCount";
        private const string kCoinAdsCountKey = "CoinAdsCount";

        private int m_ContinuousLoginDays;
        private DateTime m_LastLoginDate;
        private DateTime m_LastBonusDate;
        private int m_RewardAdsCount;
        private int m_coinAdsCount;

        public static LoginData Instance { get { return s_Instance; } }

        private LoginData()
        {
            Load();
        }

        /// <summary>
        /// True when the stored login date is strictly earlier than date. With nothing stored, the
        /// date is DateTime.MinValue, so this is true.
        /// </summary>
        public bool IsLastLoginBeforeDate(DateTime date)
        {
            return DateTime.Compare(m_LastLoginDate, date) < 0;
        }

        public void UpdateLoginDate(DateTime date)
        {
            // Days counts whole 24-hour spans, so for midnight dates a consecutive day gives 1 and
            // extends the streak. A same-day call (0), a gap of 2 or more, or an earlier date
            // resets the streak to 1. A streak already at 7 stays at 7.
            if ((date - m_LastLoginDate).Days == 1) {
                m_ContinuousLoginDays++;
                if (m_ContinuousLoginDays > kMaxDays) {
                    m_ContinuousLoginDays = kMaxDays;
                }
            }
            else {
                m_ContinuousLoginDays = 1;
            }

            m_LastLoginDate = date;
        }

        public int ContinuousLoginDays { get { return m_ContinuousLoginDays; } }

        /// <summary>
        /// Available when the last bonus date is strictly before date. A bonus never given loads as
        /// MinValue, so it is available.
        /// </summary>
        public bool IsBonusAvailableAtDate(DateTime date)
        {
            return DateTime.Compare(m_LastBonusDate, date) < 0;
        }

        public void UpdateBonusDate(DateTime date)
        {
            m_LastBonusDate = date;
        }

        /// <summary>
        /// Nothing in this class resets the counters by day; callers must call the Reset methods.
        /// </summary>
        public bool IsRewardedAdsAllowed()
        {
            return m_RewardAdsCount < kMaxRewardAdsPerDay;
        }

        public void ResetRewardedAdsCount()
        {
            m_RewardAdsCount = 0;
        }

        public void AddRewardedAds()
        {
            ++m_RewardAdsCount;
        }

        public bool IsCoinAdAllowed()
        {
            return m_coinAdsCount < kMaxCoinAdsPerDay;
        }

        public void ResetCoinAdsCount()
        {
            m_coinAdsCount = 0;
        }

        public void AddCoinAdsCount()
        {
            ++m_coinAdsCount;
        }

        public int GetCoinAdsCount()
        {
            return m_coinAdsCount;
        }

        public void Load()
        {
            m_ContinuousLoginDays = PlayerPrefs.GetInt(kLoginDaysKey, 0);
            m_LastLoginDate = LoadDate(kLastLoginKey);
            m_LastBonusDate = LoadDate(kLastBonusKey);
            m_RewardAdsCount = PlayerPrefs.GetInt(kRewardAdsCountKey, 0);
            m_coinAdsCount = PlayerPrefs.GetInt(kCoinAdsCountKey, 0);
        }

        public void Save()
        {
            PlayerPrefs.SetInt(kLoginDaysKey, m_ContinuousLoginDays);
            
            // The "d" format in invariant culture writes month/day/year, and LoadDate parses it
            // with the same culture.
            var dateString = m_LastLoginDate.ToString("d", CultureInfo.InvariantCulture);
            PlayerPrefs.SetString(kLastLoginKey, dateString);

            dateString = m_LastBonusDate.ToString("d", CultureInfo.InvariantCulture);
            PlayerPrefs.SetString(kLastBonusKey, dateString);

            PlayerPrefs.SetInt(kRewardAdsCountKey, m_RewardAdsCount);

            PlayerPrefs.SetInt(kCoinAdsCountKey, m_coinAdsCount);

            PlayerPrefs.Save();
        }

        private DateTime LoadDate(string key)
        {
            // A missing key returns the null default. A missing or unparsable string becomes
            // DateTime.MinValue.
            var dateStr = PlayerPrefs.GetString(key, null);
            DateTime date;
            if (dateStr != null && DateTime.TryParse(dateStr, CultureInfo.InvariantCulture, DateTimeStyles.None, out date)) {
                return date;
            }
            return DateTime.MinValue;
        }
    }
}
