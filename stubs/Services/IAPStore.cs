// Stand-in for the app-store billing helper IAPStore (no store can be reached here). It answers
// unpaid, on the next frame as a store would: Init is done without error, every purchase fails
// and a restore finds nothing.
using System;
using UnityEngine;

public class IAPStore
{
    public static event Action<string> onInitDone;
    public static event Action<string, bool, string> onPurchaseFinished;
    public static event Action<bool> onRestoreFinished;

    static IAPStore instance;
    bool inited;

    static IAPStore()
    {
        Engine.Resetting += () =>
        {
            instance = null;
            onInitDone = null;
            onPurchaseFinished = null;
            onRestoreFinished = null;
        };
    }

    public static IAPStore Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new IAPStore();
            }
            return instance;
        }
    }

    public bool IsInited()
    {
        return inited;
    }

    public void Init(string[] consumableIds, string[] nonConsumableIds)
    {
        Debug.Log("[IAPStore] init with " + consumableIds.Length + " consumable and " + nonConsumableIds.Length + " other products");
        NextFrame.Add(() =>
        {
            inited = true;
            onInitDone?.Invoke(null);
        });
    }

    public void BuyProductID(string productId)
    {
        Debug.Log("[IAPStore] buy " + productId + ": unpaid, no app store here");
        NextFrame.Add(() => onPurchaseFinished?.Invoke(productId, false, "no app store available"));
    }

    public void RestorePurchases()
    {
        Debug.Log("[IAPStore] restore: nothing to restore");
        NextFrame.Add(() => onRestoreFinished?.Invoke(false));
    }
}
