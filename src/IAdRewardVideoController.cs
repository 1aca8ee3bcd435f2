/*
 * Controls a reward video, reporting the result of showing it through a bool callback.
 */
using System;

public interface IAdRewardVideoController
{
    void SetListener(IAdListener listener);

    void LoadAd();

    bool IsAdReady();

    bool IsAdFailed();

    void ShowRewardVideo(Action<bool> callback);

    void Destroy();
}
