/*
 * Ad formats checked by AdProvider.SupportAdType, which returns false for Video.
 */
namespace UnityUtilities.Models
{
    public enum AdType
    {
        Banner,
        Fullscreen,
        Video
    }
}
