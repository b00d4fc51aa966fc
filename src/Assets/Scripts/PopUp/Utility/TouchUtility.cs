/*
 * Attaches a touch callback and priority to a scene object found by name, and does nothing when
 * the object or a supported touch component is missing.
 */
using UnityEngine;
using PelbeLor;

public class TouchUtility {

    public static void SetCallback(string name, TouchCallbackFunction callback, int priority = 0)
    {
        GameObject touchObject = GameObject.Find(name);
        if(null == touchObject)
        {
            return ;
        }
        
        ITouchable touchArea = null;
        // TouchColliderObject is checked first, so it wins if both components are present.
        if(null != touchObject.GetComponent<TouchColliderObject>())
        {
            touchArea = touchObject.GetComponent<TouchColliderObject>();
        }
        else if(null != touchObject.GetComponent<TouchAllObject>())
        {
            touchArea = touchObject.GetComponent<TouchAllObject>();
        }
        
        if(null == touchArea)
        {
            return ;
        }

        touchArea.SetCallbackFunction(callback);
        touchArea.SetPriority(priority);
        // Changing a priority requires the manager to re-sort its touch areas.
        TouchManager.Instance.SetNeedSort();
    }
}
