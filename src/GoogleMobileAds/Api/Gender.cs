/*
 * Gender values with fixed integer codes zero, one and two.
 */
namespace GoogleMobileAds.Api
{
    /// <summary>Describes the gender.</summary>
    public enum Gender
    {
        Unknown = 0,
        Male = 1,
        Female = 2
    }
}
