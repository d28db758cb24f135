// Stand-ins for the ad service and the store's billing service that Main calls. The ad service
// shows nothing and reports a rewarded ad as watched; the billing service answers "not paid"
// unless a test's own call sets another answer.
using System;

public static class AdService
{
    public static void ShowInterstitial()
    {
    }

    public static void ShowRewarded(Action onRewarded)
    {
        onRewarded();
    }
}

public static class BillingService
{
    static GooglePurchaseState answer = GooglePurchaseState.CANCELED;

    /// <summary>For tests only: the answer the store gives from now on.</summary>
    public static void SetAnswerForTest(GooglePurchaseState state)
    {
        answer = state;
    }

    public static void Purchase(string productId, Action<string, GooglePurchaseState> onResult)
    {
        onResult(productId, answer);
    }
}
