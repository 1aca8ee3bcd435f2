    /*
     * Declares the contracts for in-app purchase handling. A custom processor receives a purchase
     * and reports its outcome through one of four resolution values.
     */
    using GoogleMobileAds.Api;

namespace GoogleMobileAds.Api
{
    public enum PurchaseResolutionType {
        Failure,
        Success,
        Cancelled,
        InvalidProduct
    }

    public interface ICustomInAppPurchase {
        string ProductId { get; }

        void RecordResolution(PurchaseResolutionType resolution);
    }

    public interface ICustomInAppPurchaseProcessor {
        void ProcessInAppPurchase(ICustomInAppPurchase purchase);
    }

    public interface IInAppPurchaseResult {
        string ProductId { get; }

        void FinishPurchase();
    }

    public interface IDefaultInAppPurchaseProcessor {
        void ProcessCompletedInAppPurchase(IInAppPurchaseResult result);

        /// <summary>
        /// The default processor checks a sku before accepting it, finishes completed results, and
        /// exposes an Android public key.
        /// </summary>
        bool IsValidPurchase(string sku);

        string AndroidPublicKey { get; }
    }
}
