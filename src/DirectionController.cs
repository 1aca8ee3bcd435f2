/*
 * Turns input on two JoystickHelper blocks into player movement and boost while the game state is
 * PLAYING. Start registers a move area and a shoot button bound to K. Each frame Update runs
 * UpdateMove, then UpdateShoot; in any other state it only hides the stick object.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


public class DirectionController : MonoBehaviour
{
    public GameObject MovePointer;
    public GameObject MoveObj;
    public RectTransform MoveArea;
    public RectTransform ShootReleaseButton;
    public RectTransform ShootPressButton;

	private JoystickHelper joystick;
	private JoystickHelper.Block moveBlock;
	private JoystickHelper.Block shootBlock;

    void Start()
    {
		joystick = this.GetComponent<JoystickHelper>();
		moveBlock = joystick.AddBlock(MoveArea);
		shootBlock = joystick.AddBlock(ShootPressButton, KeyCode.K);
    }

    void UpdateMove()
    {
		if(moveBlock.IsPressing())
		{
			Vector2 movingStart = moveBlock.touchBeginPos;
			Vector2 touch = moveBlock.touchPos;
			// The stick base jumps to where the touch began, so the pointer offset is measured
			// from that point.
			MoveObj.transform.position = new Vector3(movingStart.x, movingStart.y, 0);
			var dir = new Vector2(touch.x - movingStart.x, touch.y - movingStart.y);
			float len = dir.magnitude;
			// The offset is clamped to radius 30: a drag of (60, 80) has length 100, is scaled by
			// 0.3 and becomes (18, 24). An offset shorter than 1 becomes zero.
			if (len > 30)
			{
				dir *= 30f / len;
			}
			else if (len < 1)
			{
				dir = Vector2.zero;
			}
			MovePointer.transform.localPosition = new Vector3(dir.x, dir.y, 0);

			// SetDir receives the clamped offset rather than a unit vector, so its length is
			// anywhere from 0 to 30.
			PlayerController.Instance.SetDir(dir);
		}
		else
		{
			MovePointer.transform.localPosition = Vector3.zero;
		}
    }
	
	void UpdateShoot()
	{
		bool press = shootBlock.IsPressing();
		ShootPressButton.gameObject.SetActive(press);
		ShootReleaseButton.gameObject.SetActive(!press);
		// Boost is tried on every frame the button is held, and only runs when the actor's
		// CanBoost allows it.
		if(shootBlock.IsPressing() && PlayerController.Instance.GetActor().CanBoost()) {
			PlayerController.Instance.GetActor().DoBoost();
		}
	}
    
    void Update()
    {
		if(Singleton<GameRuntime>.Instance.state == GameRuntime.State.PLAYING)
		{
			MoveObj.SetActive(true);
			UpdateMove();
			UpdateShoot();
		}
		else
		{
			MoveObj.SetActive(false);
		}
    }
}
