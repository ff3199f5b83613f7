// Stand-in for the Windows SDK's Windows.Services.Store (not served by any registry here). The
// store answers unpaid: no add-on licence, no products, no error. Only a test's own call may put
// an add-on licence or a product into AddOnLicenses or Products.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Windows.Services.Store
{
    public class StoreContext
    {
        private static readonly StoreContext _default = new StoreContext();

        public static StoreContext GetDefault()
        {
            return _default;
        }

        public Dictionary<string, StoreLicense> AddOnLicenses { get; } = new Dictionary<string, StoreLicense>();

        public Dictionary<string, StoreProduct> Products { get; } = new Dictionary<string, StoreProduct>();

        public Task<StoreAppLicense> GetAppLicenseAsync()
        {
            return Task.FromResult(new StoreAppLicense { AddOnLicenses = new Dictionary<string, StoreLicense>(AddOnLicenses) });
        }

        public Task<StoreProductQueryResult> GetAssociatedStoreProductsAsync(IEnumerable<string> productKinds)
        {
            var products = Products.Where(p => productKinds.Contains(p.Value.ProductKind)).ToDictionary(p => p.Key, p => p.Value);
            return Task.FromResult(new StoreProductQueryResult { Products = products });
        }
    }

    public class StoreAppLicense
    {
        public IReadOnlyDictionary<string, StoreLicense> AddOnLicenses { get; internal set; }
    }

    public class StoreLicense
    {
        public string SkuStoreId { get; set; }
        public bool IsActive { get; set; }
    }

    public class StoreProduct
    {
        public string StoreId { get; set; }
        public string ProductKind { get; set; }
    }

    public class StoreProductQueryResult
    {
        public Exception ExtendedError { get; internal set; }
        public IReadOnlyDictionary<string, StoreProduct> Products { get; internal set; }
    }
}
