// Stand-in for the game's in-app purchase wrapper (Store, over Google Play billing): no payment is taken. Every
// purchase ends unpaid when the buyer leaves the store's pay sheet; only a test's own call (CompleteForTest) makes one paid.
using System;
using System.Text.RegularExpressions;

/// <summary>
/// The store. Its products are the game's SKUs (PluginMgr.GetSKUS); a SKU ending in a number gives that much
/// money (e.g. "frhr60" → 60); prices are the store's own list, by SKU index. A paid purchase is handed to the
/// game as the wrapper does: Protocol.SendBuyMoney(money, the purchase's JSON, its signature).
/// </summary>
public class Store
{
    private static Store mInst;

    /// <summary>The store's price of each product, by SKU index (NT$).</summary>
    private static readonly int[] PRICES = new int[] { 30, 90, 150, 300 };

    /// <summary>How long the store's pay sheet stays open before the buyer leaves it unpaid (game seconds).</summary>
    private const float PAY_SHEET_SECONDS = 3f;

    private string[] mSkus;
    private int mPendingIndex = -1;
    private int mOrderCount;

    public static Store Inst
    {
        get
        {
            if (mInst == null)
            {
                mInst = new Store();
            }
            return mInst;
        }
    }

    public bool IsPurchasing { get { return mPendingIndex >= 0; } }

    /// <summary>Connects to the store: takes the game's SKUs.</summary>
    public void Initial()
    {
        mSkus = (string[])PluginHost.CallGame("PluginMgr", "GetSKUS") ?? new string[0];
    }

    /// <summary>The money a product gives.</summary>
    public decimal GetProductMoney(string sku)
    {
        Match m = Regex.Match(sku ?? string.Empty, "[0-9]+$");
        return m.Success ? decimal.Parse(m.Value) : 0m;
    }

    /// <summary>The price text of a product, e.g. "NT$30"; empty for a product the store does not have.</summary>
    public string GetPrizeStr(string sku)
    {
        int index = Array.IndexOf(Skus(), sku);
        if (index < 0 || index >= PRICES.Length)
        {
            return string.Empty;
        }
        return "NT$" + PRICES[index];
    }

    /// <summary>Starts buying the product at index; it ends unpaid when the pay sheet is left.</summary>
    public void PurchaseProduct(int index)
    {
        string[] skus = Skus();
        if (IsPurchasing || index < 0 || index >= skus.Length)
        {
            return;
        }
        mPendingIndex = index;
        int order = ++mOrderCount;
        Console.WriteLine("Store: purchase " + skus[index]);
        PluginHost.Later(() =>
        {
            if (mPendingIndex == index && mOrderCount == order)
            {
                mPendingIndex = -1;
                Console.WriteLine("Store: purchase " + skus[index] + " not paid");
            }
        }, PAY_SHEET_SECONDS);
    }

    /// <summary>
    /// For tests only: the product at index is paid. Ends a purchase going on and hands the paid purchase to the
    /// game (Protocol.SendBuyMoney), as the wrapper does when the store reports a purchase.
    /// </summary>
    public void CompleteForTest(int index)
    {
        string sku = Skus()[index];
        mPendingIndex = -1;
        ++mOrderCount;
        string json = "{\"orderId\":\"TEST." + mOrderCount + "\",\"productId\":\"" + sku + "\",\"purchaseTime\":"
            + DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() + ",\"purchaseState\":0}";
        Console.WriteLine("Store: purchase " + sku + " paid (test)");
        PluginHost.CallGame("Protocol", "SendBuyMoney", (uint)GetProductMoney(sku), json, string.Empty);
    }

    private string[] Skus()
    {
        if (mSkus == null)
        {
            Initial();
        }
        return mSkus;
    }
}
