#if UNITY_ANDROID || UNITY_IPHONE
using System;

using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdFailedToLoadEventArgs : EventArgs
    {
        public String Message { get; set; }
    }
}
#endif
