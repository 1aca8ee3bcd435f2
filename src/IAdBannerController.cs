/// <summary>
/// Controls one banner ad: load, query its state, show, hide and destroy.
/// </summary>
public interface IAdBannerController
{
    void SetListener(IAdListener listener);

    void LoadBanner();

    bool IsAdReady();

    bool IsAdFailed();

    void ShowBanner();

    void HideBanner();

    void Destroy();
}
