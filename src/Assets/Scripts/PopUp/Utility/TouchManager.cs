/*
 * Sends a single finger or the left mouse button to registered touch handlers in descending
 * priority, once a UI-camera raycast finds no UI under the point. Handlers derived from
 * TouchObjectBase add themselves when enabled and remove themselves when disabled, and the list is
 * re-sorted on the next touch after any change. Every detected touch also refreshes LastTouchTime,
 * which SPASAdManager reads to time idle ads. Input is ignored until isTouchEnabled is set true.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using PelbeLor;

namespace PelbeLor
{
    /// <summary>
    /// Claims every touch regardless of position.
    /// </summary>
    public class TouchAllObject : TouchObjectBase
    {
        public override bool NotifyTouch(TouchPhase phase, Vector3 pos)
        {
            touch (phase, pos);
            return true;
        }
    }
    
    public class TouchColliderObject : TouchObjectBase
    {
        public override bool NotifyTouch(TouchPhase phase, Vector3 pos)
        {
            bool result = false;

            // Handles the touch only if the world point lies inside this object's 2D collider;
            // otherwise the manager moves on to the next handler.
            if(collider2D.OverlapPoint(pos))
            {
                result = true;
                touch(phase, pos);
            }
            
            return result;
        }
    }

    public class TouchManager : Library.Unity.TMonoSingleton<TouchManager>
    {
    #region Variable
        private List<ITouchable> m_touchObjectList = new List<ITouchable>();
        /// <summary>
        /// Refreshed on every touch, on back presses and when ads close.
        /// </summary>
        private DateTime m_lastTouchTime = new DateTime();

        private bool m_isNeedSort = false;
        private bool m_isTouchEnabled = false;
        /// <summary>
        /// Seconds of input to skip; it counts down with Time.deltaTime, so it does not drain while
        /// the time scale is 0.
        /// </summary>
        private float m_delay = 0.0f;
    #endregion
    
    #region Property
        public DateTime LastTouchTime
        {
            get
            {
                return m_lastTouchTime;
            }
        }

        public bool isTouchEnabled
        {
            get
            {
                return m_isTouchEnabled;
            }
            set
            {
                m_isTouchEnabled = value;
            }
        }
    #endregion

    #region Unity API
        void OnDestroy()
        {
            clearTouchList ();
        }
    #endregion
    #region Public API
        public void SetDelay()
        {
            m_delay = 0.5f;
        }

        public override void Initialize()
        {
            m_lastTouchTime = DateTime.UtcNow;

            // Back presses count as activity, so they also postpone idle ads.
            SystemManager.Instance.SetOnBackPressCallback(UpdateLastTouchTime);
        }

        public void UpdateLastTouchTime()
        {
            m_lastTouchTime = DateTime.UtcNow;
        }
        
        void Update()
        {
            if(false == m_isTouchEnabled)
            {
                return ;
            }
            
            // Input during the delay is dropped, not queued.
            if(0.0f < m_delay)
            {
                m_delay -= Time.deltaTime;
                return ;
            }
            
            bool isTouch = false;
            Vector3 touchPos = new Vector3();
            TouchPhase phase = TouchPhase.Canceled;

            // Two or more fingers are ignored; a mouse down or up in the same frame overrides the
            // touch data.
            if (Input.touchCount == 1)
            {
                isTouch = true;
                touchPos = Input.GetTouch(0).position;
                phase = Input.GetTouch(0).phase;
            }

            if(Input.GetMouseButtonDown(0))
            {
                isTouch = true;
                touchPos = Input.mousePosition;
                phase = TouchPhase.Began;
            }
            else if(Input.GetMouseButtonUp(0))
            {
                isTouch = true;
                touchPos = Input.mousePosition;
                phase = TouchPhase.Ended;
            }
            
            if(isTouch)
            {
                // Updated before the UI check, so touches on UI also count as activity.
                m_lastTouchTime = DateTime.UtcNow;
                
                if(m_isNeedSort)
                {
                    sortTouchList();
                }

                RaycastHit hit;
                // When the UI camera hits something, the world handlers get nothing.
                if(!UICamera.Raycast(touchPos, out hit))
                {
                    // Converts at the near clip plane, then flattens to z 0 for the 2D colliders.
                    touchPos.z = Camera.main.nearClipPlane;
                    Vector3 pos = Camera.main.ScreenToWorldPoint(touchPos);
                    pos.z = 0.0f;

                    foreach (ITouchable touchObject in m_touchObjectList)
                    {
                        // Stops only when a handler both accepts the touch and is forced; a
                        // handler with force off lets the touch pass on to lower priorities.
                        if(touchObject.NotifyTouch(phase, pos) && touchObject.IsForce())
                        {
                            break;
                        }
                    }
                }
            }
        }

        void OnExitDialogClose(CEvent e)
        {
            // Unsubscribes itself first, so each dialog close is handled once.
            e.dispatcher.removeEventListener("complete", OnExitDialogClose);

            switch((MNDialogResult)e.data)
            {
            case MNDialogResult.YES:
                Application.Quit();
                break;
                
            case MNDialogResult.NO:
                break;
            }
        }

        public void AddTouchObject(ITouchable touchObject)
        {
            // Duplicates are ignored; any change marks the list for re-sorting.
            if(null == m_touchObjectList.Find(x => x == touchObject))
            {
                m_touchObjectList.Add(touchObject);
                m_isNeedSort = true;
            }
        }
        
        public void RemoveTouchObject(ITouchable touchObject)
        {
            if(null != m_touchObjectList.Find(x => x == touchObject))
            {
                m_touchObjectList.Remove(touchObject);
                m_isNeedSort = true;
            }
        }
        
        private void sortTouchList()
        {
            // Sorts by descending priority: priorities 5, 0 and 2 are ordered 5, 2, 0.
            m_touchObjectList.Sort((x, y) => {return (y.GetPriority() - x.GetPriority());});
            m_isNeedSort = false;
        }
        
        /// <summary>
        /// Needed after SetPriority on an object that is already registered, because SetPriority
        /// does not mark the list.
        /// </summary>
        public void SetNeedSort()
        {
            m_isNeedSort = true;
        }
        
        private void clearTouchList()
        {
            m_touchObjectList.Clear();
        }
    #endregion
    }

    public abstract class TouchObjectBase : MonoBehaviour, ITouchable
    {
    #region Variable
        int m_priority = 0;
        /// <summary>
        /// Defaults to true, so a handler that accepts a touch stops further dispatch unless
        /// SetForce(false) is called.
        /// </summary>
        bool m_isForce = true;
        TouchCallbackFunction m_touchCallbackFunction = null;
    #endregion

    #region Public API
        public abstract bool NotifyTouch(TouchPhase phase, Vector3 pos);
    #endregion

    #region Unity API
        /// <summary>
        /// Registration follows the component's enabled state.
        /// </summary>
        void OnEnable ()
        {
            TouchManager.Instance.AddTouchObject(this);
        }
        
        void OnDisable ()
        {
            TouchManager.Instance.RemoveTouchObject(this);
        }

        void OnApplicationQuit()
        {
            UnityEngine.Object.Destroy(this);
        }
    #endregion
    #region VIRTUAL
        public virtual int GetPriority()
        {
            return m_priority;
        }
    #endregion

    #region Public API
        public void SetPriority(int priority)
        {
            m_priority = priority;
        }
        
        public bool IsForce()
        {
            return m_isForce;
        }

        public void SetForce(bool isForce)
        {
            m_isForce = isForce;
        }
        
        
        public void SetCallbackFunction(TouchCallbackFunction callback)
        {
            m_touchCallbackFunction = callback;
        }
        
        /// <summary>
        /// Passes the touch to the callback set by SetCallbackFunction; does nothing if none is
        /// set.
        /// </summary>
        protected virtual void touch(TouchPhase phase, Vector3 pos)
        {
            if(m_touchCallbackFunction != null)
            {
                m_touchCallbackFunction(phase, pos);
            }
        }
    #endregion
    }
}
