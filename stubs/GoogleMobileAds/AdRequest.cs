// Stand-in for Google Mobile Ads' AdRequest, AdSize, AdPosition and AdFailedToLoadEventArgs (the SDK is not here).
using System;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        private AdRequest()
        {
        }

        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class AdSize
    {
        /// <summary>
        /// The standard 320x50 banner.
        /// </summary>
        public static readonly AdSize Banner = new AdSize();

        private AdSize()
        {
        }
    }

    public enum AdPosition
    {
        Top,
        Bottom,
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight,
        Center
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }
}
