// Stand-in for Unity IAP: the purchase button of a product, calling back when the store has been paid.
// There is no store here: it answers unpaid, and credits nothing, unless a test sets StorePaid.
namespace UnityEngine.Purchasing
{
    public class ProductDefinition
    {
        public string id;
    }

    public class Product
    {
        public ProductDefinition definition;
    }

    public class IAPButton : MonoBehaviour
    {
        public static bool StorePaid;

        public string productId;
        public System.Action<Product> onPurchaseComplete;

        public void Purchase()
        {
            if (!StorePaid)
            {
                Debug.Log("Purchase of " + productId + " failed: not paid");
                return;
            }
            // With no handler set this throws, unlike Unity IAP, whose purchase event then does
            // nothing.
            onPurchaseComplete(new Product { definition = new ProductDefinition { id = productId } });
        }
    }
}
