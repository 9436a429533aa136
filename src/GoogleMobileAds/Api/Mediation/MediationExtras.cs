#if UNITY_ANDROID || UNITY_IPHONE
using System.Collections.Generic;

using UnityEngine;

namespace GoogleMobileAds.Api.Mediation
{
    /// <summary>
    /// Mediation extras contain parameters that are passed to an 
    /// individual Google AdMob adapter to help with parsing of mediation 
    /// configuration.
    /// </summary>
    public abstract class MediationExtras
    {
        /// <summary>
        /// Gets the key value pairs.
        /// </summary>
        public Dictionary<string, string> Extras { get; protected set; }

        /// <summary>
        /// Gets the class name of the Android mediation extra builder.
        /// The class should implement the "MediationExtrasBuilder" interface
        /// and the fully qualified name should be exposed.
        /// </summary>
        public abstract string AndroidMediationExtraBuilderClassName
        {
            get;
        }

        /// <summary>
        /// Gets the name of the IOS mediation extra builder class. 
        /// The class should implement the "GADMediationExtraBuilder" 
        /// protocol and the name should be exposed to Objective-C land.
        /// </summary>
        /// <value>The name of the IOS mediation extra builder class.</value>
        public abstract string IOSMediationExtraBuilderClassName
        {
            get;
        }
    }
}
#endif
