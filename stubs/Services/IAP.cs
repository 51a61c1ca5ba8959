// Stands in for the Prime31 IAP Combo plug-in (global namespace: IAP, IAPProduct, GooglePurchase).
// Unpaid: nothing is owned, purchases fail, restore finds nothing — unless a test calls IAP.testMarkPurchased.
using System;
using System.Collections.Generic;

public class IAPProduct
{
    public string productId;
    public string title;
    public string price;
    public string description;
}

public class GooglePurchase
{
    public string productId;
}

public static class IAP
{
    public static List<GooglePurchase> androidPurchasedItems = new List<GooglePurchase>();

    private static readonly HashSet<string> s_TestPurchasable = new HashSet<string>();
    private static string s_AndroidPublicKey;

    public static void init(string androidPublicKey) { s_AndroidPublicKey = androidPublicKey; }

    // Answers with one product entry per requested id (the Android SKUs, else the iOS ids).
    public static void requestProductData(string[] iosProductIdentifiers, string[] androidSkus, Action<List<IAPProduct>> completionHandler)
    {
        // Every requested id comes back as a product with an empty price; a real store answers
        // only the ids it knows, with their prices.
        string[] ids = androidSkus ?? iosProductIdentifiers ?? new string[0];
        List<IAPProduct> products = new List<IAPProduct>();
        foreach (string id in ids)
            products.Add(new IAPProduct { productId = id, title = id, price = string.Empty, description = string.Empty });
        if (completionHandler != null) completionHandler(products);
    }

    public static void purchaseNonconsumableProduct(string productId, Action<bool, string> completionHandler)
    {
        bool ok = productId != null && s_TestPurchasable.Remove(productId);
        if (completionHandler != null) completionHandler(ok, ok ? null : "purchase not available");
    }

    public static void restoreCompletedTransactions(Action<string> completionHandler)
    {
        if (completionHandler != null) completionHandler("restore finished: no purchases found");
    }

    // For tests only; nothing in the game or host calls it. Marks productId as owned (IAPController.hasMapPack
    // looks for it in androidPurchasedItems) and lets the next purchaseNonconsumableProduct of it succeed.
    public static void testMarkPurchased(string productId)
    {
        if (!androidPurchasedItems.Exists(p => p.productId == productId))
            androidPurchasedItems.Add(new GooglePurchase { productId = productId });
        s_TestPurchasable.Add(productId);
    }

    // For tests only: back to unpaid, uninitialised.
    public static void reset()
    {
        androidPurchasedItems.Clear();
        s_TestPurchasable.Clear();
        s_AndroidPublicKey = null;
    }
}
