using System.Collections.Generic; 
using UnityEngine; 
using UnityEngine.Analytics;

public class AnalyticsSum : MonoBehaviour
{
    public List<AnalyticsTracker> m_trackerList = new List<AnalyticsTracker>();
    // Use this for initialization
    void Start ()
    {
			
    }
	
    // Update is called once per frame
    void Update ()
    {
			
    }

    /// <summary>
    /// Uses the tracker on this GameObject, not m_trackerList. One must be attached.
    /// </summary>
    void OnApplicationQuit()
    {
        this.gameObject.GetComponent<AnalyticsTracker>().TriggerEvent();
    }

    
} 
