/*
 * Wraps UnityAdsHelper: showAD asks for an ad only when ads are supported, initialized and not
 * already showing, and passes this class's handlers as the result callbacks. Each handler forwards
 * to a delegate set by callers beforehand and skips it when it is null. Awake keeps the first
 * instance in Instance.
 */
using UnityEngine;

public class MyAds : MonoBehaviour
{
    public delegate void DlgAdCallback();
    public DlgAdCallback m_dlgViewAdFinish;
    public DlgAdCallback m_dlgViewAdSkiped ;
    public DlgAdCallback m_dlgViewAdFailed ;
    public static MyAds Instance = null;

    private void Awake()
    {
        if (Instance != null)
        {
            Debug.LogError("Instance != null");
            return;
        }
        Instance = this;
    }

    // Use this for initialization
    void Start ()
    {
        	
    }
	
    // Update is called once per frame
    void Update ()
    {
        	
    }

    /// <summary>
    /// Each failed guard logs a warning and returns without calling any delegate, so callers get no
    /// finish, skip or failure callback.
    /// </summary>
    public void showAD()
    {
        if (!UnityAdsHelper.isSupported)
        {
            Debug.LogWarning("UnityAdsHelper.isSupported");
            return;
        }
        if (!UnityAdsHelper.isInitialized)
        {
            Debug.LogWarning("UnityAdsHelper.isInitialized");
            return;
        }

        if (UnityAdsHelper.isShowing)
        {
            Debug.LogWarning("UnityAdsHelper.isShowing");
            return;
        }

        UnityAdsHelper.ShowAd
        (
            null,
            ShowAdFinish,
            ShowAdSkipped,
            ShowAdFailed,
            ShowAdContine
        );
    }

    public void ShowAdFinish()
    {
        if (this.m_dlgViewAdFinish != null)
        {
            this.m_dlgViewAdFinish();
        }
    }

    public void ShowAdSkipped()
    {
        if (this.m_dlgViewAdSkiped != null)
        {
            this.m_dlgViewAdSkiped();
        }
    }
    public void ShowAdFailed()
    {
        if (this.m_dlgViewAdFailed != null)
        {
            this.m_dlgViewAdFailed();
        }
    }
    public void ShowAdContine()
    {
            
    }

}
