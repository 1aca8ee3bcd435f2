/// <summary>
/// Controls one interstitial ad: load, query its state, show and destroy.
/// </summary>
public interface IAdInterstitialController
{
    void SetListener(IAdListener listener);

    void LoadAd();

    bool IsAdReady();

    bool IsAdFailed();

    void ShowInterstitial();

    void Destroy();
}
