namespace UnityUtilities.Models
{
    /// <summary>
    /// One ad network and its unit ids.
    /// </summary>
    public class AdProvider
    {
        public AdProviderName Name { get; set; }

        public string BannerUnitId { get; set; }

        public string FullscreenUnitId { get; set; }

        /// <summary>
        /// True for the ad types this provider has a unit id for.
        /// </summary>
        public bool SupportAdType(AdType type)
        {
            switch (type)
            {
                case AdType.Banner:
                    return !string.IsNullOrEmpty(BannerUnitId);
                case AdType.Fullscreen:
                    return !string.IsNullOrEmpty(FullscreenUnitId);
                default:
                    return false;
            }
        }
    }
}
