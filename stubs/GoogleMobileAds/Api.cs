// Stand-in for the ad plugin's GoogleMobileAds.Api types that src/GoogleMobileAds/Common names;
// nothing calls their members, so they have none.
using System;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
    }

    public class AdSize
    {
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
    }

    public class CustomNativeEventArgs : EventArgs
    {
    }
}
