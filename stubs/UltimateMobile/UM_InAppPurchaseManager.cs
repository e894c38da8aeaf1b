// Stand-in for Stan's Assets Ultimate Mobile in-app billing (UM_InAppPurchaseManager and its
// client, products and results). No store is reached: Connect always connects, the products and
// their prices come from a settings file under Resources ("billing_products"), and a purchase
// answers unpaid unless a test has marked the product paid (MarkPaidForTest).
using System;
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

public class UM_InAppProduct
{
    public string id;
    public string LocalizedPrice;
}

public class UM_PurchaseResult
{
    public bool isSuccess;
    public UM_InAppProduct product;
}

public class UM_BillingConnectionResult
{
    public bool isSuccess;
}

public class UM_InAppPurchaseClient
{
    public event Action<UM_BillingConnectionResult> OnServiceConnected;
    public event Action<UM_PurchaseResult> OnPurchaseFinished;

    public void Connect()
    {
        Debug.Log("Billing: connected");
        if (OnServiceConnected != null)
            OnServiceConnected(new UM_BillingConnectionResult { isSuccess = true });
    }

    public void Purchase(string productId)
    {
        UM_InAppProduct product = UM_InAppPurchaseManager.InAppProducts.Find(p => p.id == productId)
            ?? new UM_InAppProduct { id = productId, LocalizedPrice = string.Empty };
        bool paid = UM_InAppPurchaseManager.paidProducts.Contains(productId);
        Debug.Log("Billing: purchase " + productId + (paid ? " paid" : " not paid"));
        if (OnPurchaseFinished != null)
            OnPurchaseFinished(new UM_PurchaseResult { isSuccess = paid, product = product });
    }

    public void RestorePurchases()
    {
        Debug.Log("Billing: restore purchases, nothing to restore");
    }
}

public static class UM_InAppPurchaseManager
{
    public const string ProductsFile = "billing_products";

    public static readonly UM_InAppPurchaseClient Client = new UM_InAppPurchaseClient();

    internal static readonly HashSet<string> paidProducts = new HashSet<string>();
    static List<UM_InAppProduct> products;

    // The products of the settings file: [ { "id": "pet1", "LocalizedPrice": "0.99 €" }, ... ]
    public static List<UM_InAppProduct> InAppProducts
    {
        get
        {
            if (products == null)
            {
                TextAsset asset = Resources.Load<TextAsset>(ProductsFile);
                products = asset == null
                    ? new List<UM_InAppProduct>()
                    : JsonSerializer.Deserialize<List<UM_InAppProduct>>(asset.text, new JsonSerializerOptions { IncludeFields = true });
            }
            return products;
        }
    }

    // TEST HOOK ONLY (stand-in): marks a product paid, so its next purchases succeed. Only tests
    // call it; the game, the example and the settings never do.
    public static void MarkPaidForTest(string productId)
    {
        paidProducts.Add(productId);
    }
}
