using UnityEngine;
using System.Collections;

/// <summary>
/// Holds the round's state and tells the listeners of each change with onGamePrepare, onGameStart,
/// onGameContinue and onGameOver.
/// </summary>
public class GameRuntime : Singleton<GameRuntime> {

    public enum State
    {
        PREPARE,
        PLAYING,
        GAMEOVER,
    }

    public State state = State.PREPARE;
    public GameObject[] Listeners;

    // Waits a frame, so that every other object has run its Start before the game prepares.
    IEnumerator Start () {
        yield return null;
        PrepareGame();
    }

    public void PrepareGame() {
        state = State.PREPARE;
        Broadcast("onGamePrepare");
    }

    public void StartGame() {
        state = State.PLAYING;
        Broadcast("onGameStart");
    }

    public void ContinueGame() {
        state = State.PLAYING;
        Broadcast("onGameContinue");
    }

    public void GameOver() {
        state = State.GAMEOVER;
        Broadcast("onGameOver");
    }

    void Broadcast(string message) {
        foreach (GameObject listener in Listeners) {
            listener.SendMessage(message, SendMessageOptions.DontRequireReceiver);
        }
    }
}
