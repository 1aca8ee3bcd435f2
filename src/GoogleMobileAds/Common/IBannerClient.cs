/*
 * Contract for a platform banner: it creates the banner for a unit id, size and position, then
 * loads, shows, hides or destroys it.
 */
using System;
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    /// <summary>
    /// Banner client interface.
    /// </summary>
    internal interface IBannerClient
    {
        /// <summary>
        /// Only a load failure carries details, in AdFailedToLoadEventArgs. The other events pass
        /// plain EventArgs.
        /// </summary>
        event EventHandler<EventArgs> OnAdLoaded;

        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        event EventHandler<EventArgs> OnAdOpening;

        event EventHandler<EventArgs> OnAdClosed;

        event EventHandler<EventArgs> OnAdLeavingApplication;

        void CreateBannerView(
            string adUnitId,
            AdSize adSize,
            AdPosition position);

        void LoadAd(AdRequest request);

        void ShowBannerView();

        void HideBannerView();

        void DestroyBannerView();
    }
}
