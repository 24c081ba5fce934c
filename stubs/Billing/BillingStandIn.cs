// Stand-in for the app store's billing service (not rebuilt): it takes purchase requests and
// answers every one unpaid.
using PixelEngine;

/// <summary>
/// Each Purchase is one request; the next Update answers all waiting requests, always unpaid.
/// </summary>
public class BillingStandIn : IInAppPurchase
{
    public int PurchasesRequested { get; private set; }
    public int PurchasesAnswered { get; private set; }

    /// <summary>
    /// Whether the answered purchases were paid for: never, here.
    /// </summary>
    public bool Paid
    {
        get { return false; }
    }

    public void Purchase()
    {
        ++PurchasesRequested;
    }

    public void Update(float secondsElapsed)
    {
        PurchasesAnswered = PurchasesRequested;
    }
}
