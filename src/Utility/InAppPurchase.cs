using System;
using System.Linq;
using Windows.Services.Store;


namespace Wpf.Utility
{
    /// <summary>
    /// Wraps the default StoreContext to check and list the app's durable add-on.
    /// </summary>
    public class InAppPurchase
    {
        private StoreContext storeContext = null;

        public InAppPurchase()
        {
            // A desktop app must initialize StoreContext with its window through
            // IInitializeWithWindow before showing purchase dialogs. The interface is declared
            // below for that.
            storeContext = StoreContext.GetDefault();
        }


        private static int IAP_E_UNEXPECTED = -2143330041;
        /// <summary>
        /// Returns false only when the product query fails with IAP_E_UNEXPECTED. Other errors
        /// still return true with whatever products came back. Each call appends to Env.AddOns
        /// again.
        /// </summary>
        public async System.Threading.Tasks.Task<bool> InitializeAddOnsList()
        {
            var appLicense = await storeContext.GetAppLicenseAsync();

            // Check if the customer has the rights to the application.
            var addOnLicense = appLicense.AddOnLicenses
                .Select(l => l.Value)
                .FirstOrDefault(l => l.SkuStoreId.StartsWith(Env.ProductId));

            if (addOnLicense != null && addOnLicense.IsActive)
            {
                // The expiration date for a durable add-on is the retail date
                // of the current version of the app.  The customer
                // should have this add-on forever, as long as they acquired it
                // before they acquired an updated version of the app
                Env.AppStatus = Env.AppLicense.IsFull;
            }
            else
            {
                // Let the user purchase the add-on.
                string[] productKinds = { "Durable" };
                StoreProductQueryResult queryResult = await storeContext.GetAssociatedStoreProductsAsync(productKinds);

                if (queryResult.ExtendedError != null)
                {
                    if (queryResult.ExtendedError.HResult == InAppPurchase.IAP_E_UNEXPECTED)
                        return false;
                }

                foreach (var item in queryResult.Products)
                {
                    // Use values from StoreProduct to display
                    // product information in your app.
                    StoreProduct product = item.Value;
                    Env.AddOns.Add(product);
                }
            }
            return true;
        }

        [System.Runtime.InteropServices.ComImport]
        [System.Runtime.InteropServices.Guid("3E68D4BD-7135-4D10-8018-9FB6D9F33FA1")]
        [System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
        public interface IInitializeWithWindow
        {
            void Initialize(IntPtr hwnd);
        }
    }
}
