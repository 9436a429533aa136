#if UNITY_ANDROID || UNITY_IPHONE
using System;

using UnityEngine;

namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Rewarded ad reward.
    /// </summary>
    public class Reward : System.EventArgs
    {
        /// <summary>
        /// Gets the type of a rewarded item.
        /// </summary>
        public string Type { get; set; }

        /// <summary>
        /// Gets the amount of a rewarded item.
        /// </summary>
        public double Amount { get; set; }
    }
}
#endif
