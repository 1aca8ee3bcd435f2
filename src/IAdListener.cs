/*
 * Receives an ad's load outcome with a message, and notice when it finishes.
 */
using UnityEngine.EventSystems;

public interface IAdListener
{
    void OnAdLoaded(bool success, string message);

    void OnAdFinished();
}
