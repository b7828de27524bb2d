// Stand-in for the app store behind Unity IAP; see README. It initialises on a later frame,
// owns nothing and answers every purchase on a later frame as not paid (OnPurchaseFailed), each
// answer printed as "[store] ...". Only a test's own call to MarkPaid makes a product paid.
using System;
using System.Collections.Generic;
using StandIns;

namespace UnityEngine.Purchasing
{
    public class StandInStore : IStoreController, IExtensionProvider
    {
        private static readonly HashSet<string> paid = new HashSet<string>();

        private readonly IStoreListener listener;
        private readonly ProductCollection productCollection = new ProductCollection();

        private StandInStore(IStoreListener listener)
        {
            this.listener = listener;
        }

        /// <summary>
        /// For tests only: the account has paid for productId, so buying it completes and the
        /// product has a receipt from then on (in this process).
        /// </summary>
        public static void MarkPaid(string productId)
        {
            paid.Add(productId);
        }

        public ProductCollection products
        {
            get { return productCollection; }
        }

        internal static void Initialize(IStoreListener listener, List<string> productIds)
        {
            StandInStore store = new StandInStore(listener);
            Later.Call(() =>
            {
                foreach (string id in productIds)
                {
                    Product product = new Product();
                    product.definition = new ProductDefinition { id = id };
                    product.hasReceipt = paid.Contains(id);
                    store.productCollection.all.Add(product);
                }
                Console.WriteLine("[store] initialized: " + string.Join(", ", productIds));
                listener.OnInitialized(store, store);
            });
        }

        public void InitiatePurchase(string productId)
        {
            Product product = productCollection.WithID(productId);
            if (product == null)
            {
                Console.WriteLine("[store] purchase " + productId + ": no such product");
                return;
            }
            Later.Call(() =>
            {
                if (paid.Contains(productId))
                {
                    Console.WriteLine("[store] purchase " + productId + ": paid");
                    product.hasReceipt = true;
                    listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
                }
                else
                {
                    Console.WriteLine("[store] purchase " + productId + ": not paid");
                    listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                }
            });
        }
    }
}
