/*
 * Sells three consumable coin packs through Unity IAP. Start initializes the store once, and the
 * static controller fields let later instances skip initialization. BuyConsumable maps a button
 * string to a product id and starts the purchase. When the store calls ProcessPurchase, coins are
 * added to "money", saved, and shown on the shop screen of the Menu component on the same
 * GameObject.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public class Purchaser : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// Static fields, so they are shared by every Purchaser instance and set only in OnInitialized.
    /// </summary>
    private static IStoreController m_StoreController;
    private static IExtensionProvider m_StoreExtensionProvider;

    public static string kProductIDConsumable1 = "coins750";

    public static string kProductIDConsumable2 = "coins4000";
    public static string kProductIDConsumable3 = "coins8500";

    private static string kProductNameAppleSubscription = "com.unity3d.subscription.new";

    private static string kProductNameGooglePlaySubscription =
        "com.unity3d.subscription.original";

    private void Start()
    {
        if (m_StoreController == null)
        {
            InitializePurchasing();
        }
    }

    public void InitializePurchasing()
    {
        if (IsInitialized())
        {
            return;
        }

        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        builder.AddProduct(kProductIDConsumable1, ProductType.Consumable);
        builder.AddProduct(kProductIDConsumable2, ProductType.Consumable);
        builder.AddProduct(kProductIDConsumable3, ProductType.Consumable);

        UnityPurchasing.Initialize(this, builder);
    }


    private bool IsInitialized()
    {
        // Both fields are set together in OnInitialized. Before that callback, buying and
        // restoring only log a failure.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    public void BuyConsumable(string name)
    {
        // Maps button strings to products: "c750" to the first pack, "c4000" to the second and
        // "c8000" to the third, which credits 8500. Any other string does nothing.
        if (name == "c750")
        {
            BuyProductID(kProductIDConsumable1);
        }
        else if (name == "c4000")
        {
            BuyProductID(kProductIDConsumable2);
        }
        else if (name == "c8000")
        {
            BuyProductID(kProductIDConsumable3);
        }
    }

    private void BuyProductID(string productId)
    {
        if (IsInitialized())
        {
            // WithID can return null for an id that is not configured, hence the null check before
            // availableToPurchase.
            Product product = m_StoreController.products.WithID(productId);

            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                m_StoreController.InitiatePurchase(product);
            }
            else
            {
                Debug.Log(
                    "BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        }
        else
        {
            Debug.Log("BuyProductID FAIL. Not initialized.");
        }
    }

    public void RestorePurchases()
    {
        if (!IsInitialized())
        {
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        // Restoring runs only on iPhone and macOS players through the Apple extension. Every other
        // platform just logs.
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            Debug.Log("RestorePurchases started ...");

            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            apple.RestoreTransactions((result) =>
            {
                Debug.Log("RestorePurchases continuing: " + result +
                          ". If no further messages, no purchases available to restore.");
            });
        }
        else
        {
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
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


    /// <summary>
    /// Product ids are compared ordinally. Coins are added and saved before returning Complete,
    /// which tells the store the transaction is finished. Complete is returned for unrecognized
    /// products too.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        if (String.Equals(args.purchasedProduct.definition.id, kProductIDConsumable1, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            PlayerPrefs.SetInt("money", PlayerPrefs.GetInt("money") + 750);
            PlayerPrefs.Save();
            Debug.Log("750 Coin purchased");
            // Refreshes the coin label, which is child 14 of the Menu's screens[3].
            GetComponent<Menu>().screens[3].transform.GetChild(14).GetComponent<Text>().text =
                PlayerPrefs.GetInt("money").ToString();
        }
        else if (String.Equals(args.purchasedProduct.definition.id, kProductIDConsumable2,
            StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            PlayerPrefs.SetInt("money", PlayerPrefs.GetInt("money") + 4000);
            PlayerPrefs.Save();
            Debug.Log("4000 Coin purchased");
            GetComponent<Menu>().screens[3].transform.GetChild(14).GetComponent<Text>().text =
                PlayerPrefs.GetInt("money").ToString();
        }
        else if (String.Equals(args.purchasedProduct.definition.id, kProductIDConsumable3,
            StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            PlayerPrefs.SetInt("money", PlayerPrefs.GetInt("money") + 8500);
            PlayerPrefs.Save();
            Debug.Log("8500 Coin purchased");
            GetComponent<Menu>().screens[3].transform.GetChild(14).GetComponent<Text>().text =
                PlayerPrefs.GetInt("money").ToString();
        }
        else
        {
            Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'",
                args.purchasedProduct.definition.id));
        }

        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        Debug.Log(
            string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}",
                product.definition.storeSpecificId, failureReason));
    }
}
