/*
 * Holds callback lists for the back key, app pause and in-game pause or resume, and calls every
 * registered callback in registration order when its event occurs. Initialize creates the lists
 * and starts a coroutine that checks Escape each frame. The Set methods call Find on the lists
 * without a null check, so Initialize must run first. A back press goes to SPASAdManager first,
 * and the game callbacks run only if that call returns false.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using PelbeLor;

namespace PelbeLor
{
    public class SystemManager : Library.Unity.TMonoSingleton<SystemManager> {
    #region Variable
        /// <summary>
        /// Created in Initialize; each list holds a given delegate at most once.
        /// </summary>
        List<VoidCallback> m_onBackPressCallback = null;
        List<BoolCallback> m_onApplicationPauseCallback = null;
        List<VoidCallback> m_onUpdatePauseCallback = null;
        List<VoidCallback> m_onUpdateResumeCallback = null;
    #endregion
    
    #region property
        public bool IsPaused
        {
            get
            {
                // True only when the time scale is exactly 0, which is what Pause sets.
                return 0.0f == Time.timeScale;
            }
        }
    #endregion
    
    #region Unity API
        /// <summary>
        /// Unity sends true when the app goes to the background and false when it returns.
        /// </summary>
        void OnApplicationPause(bool pauseStatus)
        {
            if(null == m_onApplicationPauseCallback)
            {
                return ;
            }
            
            foreach(BoolCallback callback in m_onApplicationPauseCallback)
            {
                callback(pauseStatus);
            }
        }
    #endregion
    
    #region Public API
        public override void Initialize()
        {
            m_onBackPressCallback = new List<VoidCallback>();
            m_onApplicationPauseCallback = new List<BoolCallback>();
            m_onUpdatePauseCallback = new List<VoidCallback>();
            m_onUpdateResumeCallback = new List<VoidCallback>();
            
            StartCoroutine(PauseCoroutine());
        }

        IEnumerator PauseCoroutine()
        {
            // Earliest time the next back press is accepted.
            DateTime delayTime = DateTime.UtcNow;
            
            while(true)
            {
                // GetKey stays true while Escape is held, so the 0.2 s wait below limits a held
                // key to about five presses a second.
                if(delayTime <= DateTime.UtcNow && Input.GetKey(KeyCode.Escape))
                {
                    if(false == SPASAdManager.Instance.OnBackPressed())
                    {
                        if(null != m_onBackPressCallback)
                        {
                            foreach(VoidCallback callback in m_onBackPressCallback)
                            {
                                callback();
                            }
                        }
                    }
                    
                    delayTime = DateTime.UtcNow.AddSeconds(0.2);
                }
                
                // Yields one frame per pass, so the check runs once each frame for the object's
                // lifetime.
                yield return null;
            }
        }
        
        
        
        public void Pause()
        {
            // A time scale of 0 makes deltaTime zero, which also stops TouchManager's input delay
            // from counting down.
            Time.timeScale = 0.0f;
            
            if(null != m_onUpdatePauseCallback)
            {
                foreach(VoidCallback callback in m_onUpdatePauseCallback)
                {
                    callback();
                }
            }
        }
        
        public void Resume()
        {
            Time.timeScale = 1.0f;
            
            if(null != m_onUpdateResumeCallback)
            {
                foreach(VoidCallback callback in m_onUpdateResumeCallback)
                {
                    callback();
                }
            }
        }
        
        public void Quit()
        {
            Application.Quit();
        }
        
        
        public void SetOnBackPressCallback(VoidCallback callback)
        {
            // Delegate equality matches the same method on the same target, so registering it
            // twice adds it once.
            if(null == m_onBackPressCallback.Find(x => x == callback))
            {
                m_onBackPressCallback.Add(callback);
            }
        }

        public void SetOnApplicationPauseCallback(BoolCallback callback)
        {
            if(null == m_onApplicationPauseCallback.Find(x => x == callback))
            {
                m_onApplicationPauseCallback.Add(callback);
            }
        }
        
        public void SetOnUpdatePauseCallback(VoidCallback callback)
        {
            if(null == m_onUpdatePauseCallback.Find(x => x == callback))
            {
                m_onUpdatePauseCallback.Add(callback);
            }
        }
        
        public void SetOnUpdateResumeCallback(VoidCallback callback)
        {
            if(null == m_onUpdateResumeCallback.Find(x => x == callback))
            {
                m_onUpdateResumeCallback.Add(callback);
            }
        }
    #endregion
    }
}
