/*
 * Checks that InitializeAddOnsList sets Env.AppStatus from the store's add-on licences. It uses
 * the shared StoreContext.GetDefault instance, so the products and licences added here remain for
 * any later test.
 */
using System.Linq;
using System.Threading.Tasks;
using Windows.Services.Store;
using Wpf.Utility;
using Xunit;

namespace XmlSplitter.Tests
{
    public class InAppPurchaseTests
    {
        [Fact]
        public async Task AddOnLicenceDecidesTheAppStatus()
        {
            var store = StoreContext.GetDefault();
            store.Products["addon"] = new StoreProduct { StoreId = "addon", ProductKind = "Durable" };
            Env.AppStatus = Env.AppLicense.Trial;

            Assert.True(await new InAppPurchase().InitializeAddOnsList());
            Assert.Equal(Env.AppLicense.Trial, Env.AppStatus);
            Assert.Equal("addon", Env.AddOns.Single().StoreId);

            // The second call sees this licence because GetAppLicenseAsync copies AddOnLicenses on
            // each call, and after it the status is expected to move from Trial to IsFull.
            store.AddOnLicenses[Env.ProductId + "/0010"] = new StoreLicense { SkuStoreId = Env.ProductId + "/0010", IsActive = true };
            Assert.True(await new InAppPurchase().InitializeAddOnsList());
            Assert.Equal(Env.AppLicense.IsFull, Env.AppStatus);
        }
    }
}
