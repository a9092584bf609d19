// Stand-in for the in-app store (UnityEngine.Purchasing): a purchase button with a product id and
// the purchase-complete handler the scene gives it. The store answers unpaid, so the purchase
// fails and nothing is granted; only a test's own call sets AnswersPaid.
using System;

namespace UnityEngine.Purchasing
{
    public static class Store
    {
        public static bool AnswersPaid;
    }

    public class IAPButton : MonoBehaviour
    {
        public string productId;
        public Action onPurchaseComplete;

        public void Purchase()
        {
            if (!Store.AnswersPaid)
            {
                Debug.Log("Purchase failed: " + productId + " (the store answered unpaid)");
                return;
            }
            Debug.Log("Purchase complete: " + productId);
            onPurchaseComplete?.Invoke();
        }
    }
}
