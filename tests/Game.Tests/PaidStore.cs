// A store that takes every payment, for tests only: handed to IAPManager through its listener method
// (IStoreListener.OnInitialized) it answers each purchase with the listener's ProcessPurchase, as a paid store would.
using UnityEngine.Purchasing;

namespace Game.Tests
{
    public sealed class PaidStore : IStoreController, IExtensionProvider
    {
        readonly IStoreListener listener;

        PaidStore(IStoreListener listener) { this.listener = listener; }

        // the running game's IAPManager now buys from a store that says paid
        public static void Open()
        {
            var manager = IAPManager.Instance;
            var store = new PaidStore(manager);
            manager.OnInitialized(store, store);
        }

        public void InitiatePurchase(string productId)
            => listener.ProcessPurchase(new PurchaseEventArgs(new Product(new ProductDefinition(productId, ProductType.Consumable))));
    }
}
