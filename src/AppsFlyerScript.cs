using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Kept singleton that reports events to AppsFlyer analytics.
/// </summary>
public class AppsFlyerScript : MonoBehaviour
{
    public static AppsFlyerScript Init;

    void Awake()
    {
        if (Init == null)
        {
            DontDestroyOnLoad(gameObject);
            Init = this;
        }
        else if (Init != this)
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Reports a purchase of quantity items of the store product id at the given price (USD).
    /// </summary>
    public void TrackIAP(string id, int quantity, string price)
    {
        Dictionary<string, string> values = new Dictionary<string, string>();
        values["af_content_id"] = id;
        values["af_quantity"] = quantity.ToString();
        values["af_revenue"] = price;
        values["af_currency"] = "USD";
        AppsFlyer.trackRichEvent("af_purchase", values);
    }
}
