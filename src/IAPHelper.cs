/*
 * Singleton that survives scene loads, registers the store products with IAPManager on Start and
 * forwards purchases to it. Product ids come from parallel arrays read at the same index, so each
 * store array used must be at least as long as GoodsIds. A successful purchase shows a localized
 * alert and is recorded through AppsFlyerScript only if it follows a Buy call. A failure just
 * clears that pending flag.
 */
using System;
using UnityEngine;
using UnityUtilities;
using UnityUtilities.Models;
using UnityEngine.Purchasing;


public class IAPHelper : MonoBehaviour
{

    public static IAPHelper Instance;

    public static readonly string[] GoodsIds = { "removeads" };
    
    public static readonly string[] ANDROIDIDs = { string.Empty};
    public static readonly string[] WSAIDs = { string.Empty};
    //Unity注册后台的商品ID
    public static readonly string[] iOSIDs = { "com.melrarel.games.isolitaire.removeads"};


    public Product[] skusInfo = null;

    private bool init = false;
    private bool buyitem = false;

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else if (this != Instance)
        {
            Destroy(gameObject);
        }
    }

    public void Start ()
    {
        // Start is public, so this guard keeps a second call from registering products and
        // handlers twice.
        if (init) return;

        init = true;

        // The products are handed to IAPManager, which sets up the store with them.
        MarketProduct[] mps = new MarketProduct[GoodsIds.Length];
        for (int i = 0; i < mps.Length; i++)
        {
            mps[i] = new MarketProduct()
            {
                Id = GoodsIds[i],
                WindowsStoreProductId = WSAIDs[i],
                IosStoreProductId = iOSIDs[i],
                Type = ProductType.Subscription
            };
        }
        IAPManager.Instance.Initialize(mps);
        IAPManager.Instance.OnProcessPurchase += Instance_OnProcessPurchase;
        IAPManager.Instance.OnPurchasingDisabled += Instance_OnPurchasingDisabled;
        IAPManager.Instance.OnPurchaseFailed += Instance_OnPurchaseFailed;


    }



    /// <summary>
    /// 购买提示
    /// </summary>
    /// <param name="desc"></param>
    /// <param name="btn"></param>
    public void SendNotice(string desc, string btn = "")
    {
        // Each notice instantiates a new AlertPanel prefab from Resources, and that prefab must
        // carry an AlertPanel component.
        GameObject tmp = Instantiate(Resources.Load("Prefabs/AlertPanel")) as GameObject;


        AlertPanel alert = tmp.GetComponent<AlertPanel>();
        alert.Show(desc);


    }


    /// <summary>
    /// 购买成功事件
    /// </summary>
    /// <param name="e"></param>
    void Instance_OnProcessPurchase(PurchaseEventArgs e)
    {
        Debug.Log("#### Instance_OnProcessPurchase,"+ e.purchasedProduct.transactionID);

        // Purchases that arrive while no Buy is pending return here with no notice and no
        // tracking.
        if (!buyitem) return;

        buyitem = false;

        string txt = Language.LanguageService.Instance.GetFromFile("UI", "SettingPanel.BuyComplete", string.Empty);
        SendNotice(txt);

        //统计购买
        AppsFlyerScript.Init.TrackIAP(e.purchasedProduct.definition.storeSpecificId, 1, "2.99");
    }

    /// <summary>
    /// 商店不可用
    /// </summary>
    void Instance_OnPurchasingDisabled()
    {
        Debug.Log("##  OnPurchasingDisabled");
    }

    /// <summary>
    /// 商品交易失败
    /// </summary>
    /// <param name="product"></param>
    /// <param name="reason"></param>
    void Instance_OnPurchaseFailed(Product product, PurchaseFailureReason reason)
    {
        buyitem = false;
        Debug.Log("## OnPurchaseFailed:" + reason.ToString());
    }

    public void Buy(string goodsId)
    {
        // The flag is raised before the purchase starts so the success handler accepts the result.
        buyitem = true;
        IAPManager.Instance.Purchase(goodsId);
    }


    public void Buy(int index)
    {
        buyitem = true;
        // index must be valid for GoodsIds, whose only entry is at 0.
        IAPManager.Instance.Purchase(GoodsIds[index]);
    }





    public void GetProducts()
    {
        // Fills skusInfo from IAPManager, and callers read the field afterwards.
        skusInfo = IAPManager.Instance.GetProducts();
    }



}
