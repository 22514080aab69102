/*
 * Keeps one persistent instance that records in a static flag whether a banner is open, pausing
 * game time while it is and resuming it when the banner closes or fails; Menu reads the flag to
 * ignore Escape meanwhile.
 */
using UnityEngine;

public class FSBannerP : MonoBehaviour {

    public static FSBannerP Instance;
    public static bool isBanner;

    void Awake()
    {
        // A later copy, such as one created when a scene reloads, destroys its own GameObject so
        // the first instance stays the only one.
        if (Instance != null)
        {
            Destroy(this.gameObject);
            return;
        }
        Instance = this;
        isBanner = false;
        DontDestroyOnLoad(this);
    }
    public void OpenBannerAppsgeyser(string msg)
    {
        
        isBanner = true;
        Time.timeScale = 0;
    }

    public void CloseBannerAppsgeyser(string msg)
    {
        
        isBanner = false;
        Time.timeScale = 1;
    }

    public void FailBannerAppsgeyser(string msg)
    {
     
        isBanner = false;
        Time.timeScale = 1;
    }
}
