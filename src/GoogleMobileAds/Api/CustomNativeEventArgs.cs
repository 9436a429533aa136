#if UNITY_ANDROID || UNITY_IPHONE
using System;

using UnityEngine;
namespace GoogleMobileAds.Api
{
    public class CustomNativeEventArgs : System.EventArgs
    {
		public CustomNativeTemplateAd nativeAd {get; set;}
    }
}
#endif
