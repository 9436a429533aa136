/*
 * Declares gender values, with Unknown first so it is the default zero value.
 */
using GoogleMobileAds.Common;
namespace GoogleMobileAds.Api
{
    public enum Gender
    {
        Unknown,

        Male,

        Female,
    }
}
