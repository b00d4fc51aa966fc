/*
 * Limits the bonus share to once every 30 minutes and keeps the time of the last bonus share in
 * PlayerPrefs across sessions, stored as an int Unix timestamp. Initialize must run first to load
 * that time, and it seeds the value on first run. Sharing and cancelling both restart the window.
 */
using System;
using UnityEngine;

namespace PelbeLor
{
    public class ShareManager : Library.Unity.TMonoSingleton<ShareManager>
    {
        #region Constant
        private const string m_kLastBonusShareKey = "LastBonusShareKey";
        private const int m_kShareLimitMinute = 30;
        #endregion

        #region Variable
        private DateTime m_lastBonusShareTime = new DateTime();
        #endregion

        #region Public
        public override void Initialize()
        {
            if (PlayerPrefs.HasKey(m_kLastBonusShareKey))
            {
                m_lastBonusShareTime = Library.Utility.ConvertFromUnixTimestamp(PlayerPrefs.GetInt(m_kLastBonusShareKey));
            }
            else
            {
                // On first run the time is set 30 minutes in the past, so the bonus is available
                // once any time has passed.
                m_lastBonusShareTime = DateTime.UtcNow.AddMinutes(-m_kShareLimitMinute);
                saveLastBonusShareTime();
            }
        }

        void saveLastBonusShareTime()
        {
            PlayerPrefs.SetInt(m_kLastBonusShareKey, Library.Utility.ConvertToUnixTimestamp(m_lastBonusShareTime));
        }

        public bool IsBonusShareEnable()
        {
            // The comparison is strict: after a share at 12:00 UTC it becomes true only after
            // 12:30.
            return m_lastBonusShareTime.AddMinutes(m_kShareLimitMinute) < DateTime.UtcNow;
        }
        
        public void BonusShare(ShareType type, string message, Texture2D texture)
        {
            switch(type)
            {
            case ShareType.kTwitter:
                UM_ShareUtility.TwitterShare(message, texture);
                break;
            case ShareType.kFacebook:
                UM_ShareUtility.FacebookShare(message, texture);
                break;
            }

            // The window restarts for any type, including one the switch does not handle, which
            // shares nothing.
            updateShareTime();
        }

        public void CancelBonusShare()
        {
            // A declined share still uses up the 30-minute window.
            updateShareTime();
        }

        void updateShareTime()
        {
            m_lastBonusShareTime = DateTime.UtcNow;
            saveLastBonusShareTime();
        }
        #endregion
    }
}
