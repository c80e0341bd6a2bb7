/*
 * Sells four consumable dia packs through Unity IAP. Start registers the product IDs, and
 * OnInitialized stores the controller that BuyProductID and GetProductLocalizedPrice need. Until
 * initialization succeeds, a purchase only logs a failure and a price is an empty string.
 * ProcessPurchase looks up the bought ID's index in m_ProductIDs and reads the pack's dia and
 * bonus percent from the parallel arrays at that index.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// The four dia packs through Unity IAP. A completed purchase adds the pack's dia plus its bonus
/// percent as charged dia and raises inAppPurchasedComplete; a failed one changes nothing.
/// </summary>
public class B2_InAppPurchaser : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// Set in Awake, so it points at the most recently awakened instance.
    /// </summary>
    public static B2_InAppPurchaser inst = null;

    /// <summary>
    /// The three arrays are parallel: index i in each describes the same pack, so they must be
    /// reordered together.
    /// </summary>
    static readonly string[] m_ProductIDs = {
        gameConfig.WEB_Protocol.PRODUCT.CHARGE_PRODUCT.AOS_PRODUCT1, gameConfig.WEB_Protocol.PRODUCT.CHARGE_PRODUCT.AOS_PRODUCT2,
        gameConfig.WEB_Protocol.PRODUCT.CHARGE_PRODUCT.AOS_PRODUCT3, gameConfig.WEB_Protocol.PRODUCT.CHARGE_PRODUCT.AOS_PRODUCT4 };
    static readonly ulong[] m_ProductDia = {
        gameConfig.ShopData.inAppProduct1, gameConfig.ShopData.inAppProduct2,
        gameConfig.ShopData.inAppProduct3, gameConfig.ShopData.inAppProduct4 };
    static readonly double[] m_ProductPlusPersent = {
        gameConfig.ShopData.inAppProduct1PlusPersent, gameConfig.ShopData.inAppProduct2PlusPersent,
        gameConfig.ShopData.inAppProduct3PlusPersent, gameConfig.ShopData.inAppProduct4PlusPersent };

    IStoreController m_StoreController;

    void Awake()
    {
        inst = this;
    }

    void Start()
    {
        ConfigurationBuilder _builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        foreach (string _id in m_ProductIDs)
        {
            _builder.AddProduct(_id, ProductType.Consumable);
        }
        UnityPurchasing.Initialize(this, _builder);
    }

    public void BuyProductID(string _productId)
    {
        // Before OnInitialized runs, the controller is null, so the product is treated as missing.
        Product _product = (m_StoreController != null) ? m_StoreController.products.WithID(_productId) : null;
        if (_product == null || !_product.availableToPurchase)
        {
            Debug.Log("BuyProductID FAIL: " + _productId);
            return;
        }
        m_StoreController.InitiatePurchase(_product);
    }

    public string GetProductLocalizedPrice(string _productId)
    {
        Product _product = (m_StoreController != null) ? m_StoreController.products.WithID(_productId) : null;
        return (_product != null) ? _product.metadata.localizedPriceString : string.Empty;
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        m_StoreController = controller;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("OnInitializeFailed: " + error);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        int _index = Array.IndexOf(m_ProductIDs, args.purchasedProduct.definition.id);
        // An ID not in the list gives −1, which grants nothing but still returns Complete.
        if (_index >= 0)
        {
            gameData.diaDt.AddChargeDia(m_ProductDia[_index], m_ProductPlusPersent[_index]);
            gameFlow.inAppPurchasedComplete();
        }
        // Returning Complete tells Unity IAP the transaction is finished, so this purchase is not
        // delivered to ProcessPurchase again.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        Debug.Log("OnPurchaseFailed: " + product.definition.id + " " + failureReason);
    }
}
