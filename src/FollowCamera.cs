/*
 * Moves an orthographic camera according to the game state, which it reads every frame. While
 * playing it follows the player, and after game over it slowly zooms out. Private handlers reset
 * the zoom for prepare, start and continue, and record where the game-over zoom starts.
 */
using UnityEngine;

public class FollowCamera : MonoBehaviour {

    private Camera theCamera;

	void Start () {
        theCamera = GetComponent<Camera>();
        gamePlaySize = theCamera.orthographicSize;
	}
	
	void Update () {
        switch (Singleton<GameRuntime>.Instance.state)
        {
            case GameRuntime.State.PREPARE:
                {

                }
                break;
            case GameRuntime.State.PLAYING:
                {
                    PlayerController p = PlayerController.Instance;
                    Vector3 pos = p.transform.position;
                    // Only x and y follow the player. z stays at -10 so the camera sits in front
                    // of the 2D scene.
                    transform.position = new Vector3(pos.x, pos.y, -10.0f);
                }
                break;
            case GameRuntime.State.GAMEOVER:
                {
                    // The size grows by one unit per second from the value captured in onGameOver.
                    // For example, a size of 7 at game over becomes 9 two seconds later.
                    theCamera.orthographicSize = (Time.time - startGameOverTime) * 1.0f + startGameOverSize;
                }
                break;
        }
	}

    private void onGamePrepare()
    {
        theCamera.orthographicSize = 14.0f;
        transform.position = new Vector3(0.0f, 0.0f, -10.0f);
    }

    private void onGameStart()
    {
        theCamera.orthographicSize = gamePlaySize;
    }

    private void onGameContinue()
    {
        theCamera.orthographicSize = gamePlaySize;
    }

    private void onGameOver()
    {
        startGameOverSize = theCamera.orthographicSize;
        startGameOverTime = Time.time;
    }


    private float startGameOverTime;
    private float startGameOverSize = 7.0f;
    private float gamePlaySize = 7.0f;
}
