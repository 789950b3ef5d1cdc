/*
 * Ad networks that AdSettings.Providers is keyed by; Admob only.
 */
namespace UnityUtilities.Models
{
    public enum AdProviderName
    {
        Admob
    }
}
