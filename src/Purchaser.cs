/*
 * Sells three consumable carrot packs through Unity IAP. The store controller and extension
 * provider are static, so they survive scene loads and Start initializes the store only while they
 * are unset. Unity calls OnInitialized to store them, and the Buy methods start a purchase only
 * after that. When a purchase is delivered, ProcessPurchase matches the product id, adds 50, 150
 * or 300 carrots through GameManager and completes the transaction.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;

public class Purchaser : MonoBehaviour, IStoreListener
{

    /// <summary>
    /// The same id strings are registered in InitializePurchasing and compared in ProcessPurchase.
    /// They must match the products configured in the store.
    /// </summary>
    public static string Product_50_CARROTS = "50carrots";
    public static string Product_150_CARROTS = "150carrots";
    public static string Product_300_CARROTS = "300carrots";

    /// <summary>
    /// Set in Awake to the latest instance, so a Purchaser in a newly loaded scene replaces the
    /// reference.
    /// </summary>
    public static Purchaser Instance { get; set; }

    void Awake()
    {
        Instance = this;
    }

    private static IStoreController m_StoreController;
    private static IExtensionProvider m_StoreExtensionProvider;

    void Start()
    {
        // The static controller persists, so returning to this scene skips a second
        // initialization.
        if (m_StoreController == null)
            InitializePurchasing();
    }

    public void InitializePurchasing()
    {
        if (IsInitialized())
        {
            return;
        }
        // Builds the catalog with the standard module. UnityPurchasing.Initialize is asynchronous
        // and reports back to this listener through OnInitialized or OnInitializeFailed.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        builder.AddProduct(Product_50_CARROTS, ProductType.Consumable);
        builder.AddProduct(Product_150_CARROTS, ProductType.Consumable);
        builder.AddProduct(Product_300_CARROTS, ProductType.Consumable);
        UnityPurchasing.Initialize(this, builder);
    }

    private bool IsInitialized() // basic check
    {
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    public void Buy50Carrots()
    {
        BuyProductID(Product_50_CARROTS);
    }

    public void Buy150Carrots()
    {
        BuyProductID(Product_150_CARROTS);
    }

    public void Buy300Carrots()
    {
        BuyProductID(Product_300_CARROTS);
    }

    void BuyProductID(string productId)
    {

        if (IsInitialized())
        {
          
            Product product = m_StoreController.products.WithID(productId);
            // A product unknown to the store or not currently available is only logged.
            if (product != null && product.availableToPurchase)
            {
               
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                // The result arrives later, through ProcessPurchase on success or OnPurchaseFailed
                // otherwise.
                m_StoreController.InitiatePurchase(product); // THIS FUNCTION KICKS OFF THE PURCHASING SYSTEM
            }
            else
            {
                Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        }
        else
        {
            Debug.Log("BuyProductID FAIL. Not initialized.");
        }
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        Debug.Log("OnInitialized: PASS");
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;
    }


    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }


    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        // Ordinal comparison, so ids must match exactly, including case.
        if (String.Equals(args.purchasedProduct.definition.id, Product_50_CARROTS, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            GameManager.LoadFromDiskAddCarrots(50);
            GameManager.InstantiateCarrotsAdd();
        }
        else if (String.Equals(args.purchasedProduct.definition.id, Product_150_CARROTS, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            GameManager.LoadFromDiskAddCarrots(150);
            GameManager.InstantiateCarrotsAdd();
        }
        else if (String.Equals(args.purchasedProduct.definition.id, Product_300_CARROTS, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            GameManager.LoadFromDiskAddCarrots(300);
            GameManager.InstantiateCarrotsAdd();
        }
        else
        {
            Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
        }

        // Complete tells Unity IAP the consumable has been delivered and should not be sent again.
        // It is also returned for unrecognized ids, which only get a log entry.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
    }

}
