using UnityEngine;

public partial class LoopHandler : MonoBehaviour
{
    //Description: Happens whenever start happens.
    //Parameters: None
    //Returns: None
    public virtual void Start()
    {
        if (devicePlatform == PLATFORM_ANDROID)
        {
            // Only Android gets setup here; the iOS and Windows branches do nothing.
            Prime31.ChartboostAndroid.setImpressionsUseActivities(true);
        }
        else if (devicePlatform == PLATFORM_IOS)
        {
        }
        else if (devicePlatform == PLATFORM_WINDOWS)
        {
        }
    }
}
