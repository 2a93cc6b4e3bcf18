/*
 * Every 0.2 s enables the listed transforms within 80 world units of the boat and disables the
 * rest. Awake runs one pass immediately.
 */
using UnityEngine;
using System.Collections.Generic;

public class RoadPariticlsUpdator : MonoBehaviour 
{
    [SerializeField]
    private List<Transform> list_;
    private float next_update_time_;
    private static readonly float UPDATE_INTERVAL = 0.2f;
    private static readonly float SHOW_DISTANCE = 80.0f;

    void Awake()
    {
        show_update();
    }

    void Update()
    {
        // Updates are skipped while InGameMgr or the camera script is missing.
        if(null == InGameMgr.inst_ || null == ObjectMgr.inst_.cam_script_)
        {
            return;
        }

        if(Time.time < next_update_time_)
        {
            return;
        }

        show_update();
    }

    private void show_update()
    {
        next_update_time_ = Time.time + UPDATE_INTERVAL;

        var boat_pos = InGameMgr.inst_.boat.transform.position;
        var diff = Vector3.zero;
        foreach(var item in list_)
        {
            diff = boat_pos - item.position;
            // This compares world-space distance strictly below 80, and SetActive is called only
            // when an item's state actually changes.
            if(SHOW_DISTANCE > diff.magnitude)
            {
                if(false == item.gameObject.activeSelf)
                {
                    item.gameObject.SetActive(true);
                }
            }
            else
            {
                if(item.gameObject.activeSelf)
                {
                    item.gameObject.SetActive(false);
                }
            }
        }
    }
}
