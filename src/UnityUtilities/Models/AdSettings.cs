using System.Collections.Generic;

namespace UnityUtilities.Models
{
    /// <summary>
    /// Ad configuration handed to AdManager.Initialize: the providers by name and their unit ids.
    /// </summary>
    public class AdSettings
    {
        public bool AutoRefreshBanner { get; set; }

        public Dictionary<AdProviderName, AdProvider> Providers { get; set; }

        /// <summary>
        /// Page of the home (cross-promotion) ad; AdManager adds the colour and package name to it.
        /// </summary>
        public string HomeAdUrl { get; set; }

        public AdProvider this[AdProviderName name]
        {
            get { return Providers[name]; }
        }
    }
}
