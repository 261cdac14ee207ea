/*
 * Polls two named axes, the Jump button and the "h" key every frame. It turns them into move,
 * end-move, jump, double-jump and attack calls on InputController, each behind its own enable
 * flag.
 */
using UnityEngine;

public class KeyboardInputReceiver : MonoBehaviour {

	public InputController inputController;

	float moveUp;
	float moveLeft;

	bool wasMovingPreviousFrame;

	float halfSqrt2;

	public bool moveEnabled = true;
	public bool jumpEnabled = true;
	public bool attackEnabled = true;
	public bool pauseEnabled = true;
	public bool doubleJumpEnabled = true;
	public float doubleJumpTime = 0.3f;
	/// <summary>
	/// Starts far in the past, so the first press is never inside the double-jump window.
	/// </summary>
	private float lastJumpTime = -50;

	public string verticalMainAxis = "VerticalMain";
	public string horizontalMainAxis = "HorizontalMain";
	
	void Start() {
		// sqrt(2)/2, about 0.707, scales a diagonal from length 1.41 to 1.
		halfSqrt2 = Mathf.Sqrt(2f)/2;
		wasMovingPreviousFrame=false;
	}
	
	void Update() {
		
	  if(moveEnabled) {
		moveUp=0;
		moveLeft=0;
		moveUp = Input.GetAxis(verticalMainAxis);
		moveLeft = Input.GetAxis(horizontalMainAxis);
		if(moveUp!=0 || moveLeft!=0) {
			// A diagonal input is scaled down; for example, (0.5, 1) becomes about (0.35, 0.71).
			if(moveUp!=0 && moveLeft!=0) {
				inputController.move(new Vector2(moveLeft,moveUp)*halfSqrt2);
			} else {
				inputController.move(new Vector2(moveLeft,moveUp));
			}
			
			wasMovingPreviousFrame=true;
		} else {
			//stop moving
			if(wasMovingPreviousFrame) {
				// endMove is sent once, on the first idle frame after movement.
				inputController.endMove(Vector2.zero);
			}
			wasMovingPreviousFrame=false;
		}
	  }

	  if(jumpEnabled && Input.GetButtonDown("Jump")) {
			// While doubleJumpEnabled is false every press is a single jump.
			if(doubleJumpEnabled) {
				float currentTime = Time.time;
				// With doubleJumpTime 0.3, presses at 2.0 and 2.2 give a jump and then a double
				// jump. The reset to -50 makes a third press at 2.4 a single jump.
				if(currentTime-lastJumpTime<doubleJumpTime) {
					inputController.doubleJump();
					lastJumpTime=-50;
				} else {
					lastJumpTime=currentTime;
					inputController.jump();
				}
			} else {
				inputController.jump();
			}
		}
		
		if(attackEnabled && Input.GetKeyDown("h")) {
			inputController.attack();
		}
	}
}
