/*
 * Reads one player's movement and action buttons from an Xbox 360 pad, one of two keyboard layouts
 * or the mouse, chosen by a control type and ID fixed at construction. Each query switches on the
 * control type and builds input axis or button names by appending the ID, so pad 2 reads
 * "360_LeftStickX_02".
 */
using UnityEngine;

public class PlayerInput {

	private PlayerControlType controlType;
	private int xBoxOrKeyboardID;

	public PlayerInput(PlayerControlType controlType){
		this.controlType = controlType;
		// Without an explicit ID the input uses ID 1.
		xBoxOrKeyboardID = 1;
	}

	public PlayerInput(PlayerControlType controlType, int xBoxOrKeyboardID){
		this.controlType = controlType;
		this.xBoxOrKeyboardID = xBoxOrKeyboardID;
	}

	public PlayerControlType ControlType {
		get{ 
			return controlType;
		}
		// The setters are empty, so control type and ID change only through the constructors.
		private set{

		}
	}

	public int XBoxOrKeyboardID {
		get{ 
			return xBoxOrKeyboardID;
		}
		private set{ 

		}
	}

	public Vector2  GetControllerInput(){
		Vector2 returnValue = Vector2.zero;

		// The pad's Y axis is negated and the vector normalized, so any tilt gives length 1 and
		// analog strength is lost; keyboard axes are not normalized, so a diagonal can reach about
		// 1.41; the mouse gets zero.
		switch (controlType) {
		case PlayerControlType.XBox360:
			returnValue = new Vector2 (Input.GetAxis ("360_LeftStickX_0" + xBoxOrKeyboardID), -Input.GetAxis ("360_LeftStickY_0" + xBoxOrKeyboardID)).normalized;
			break;
		case PlayerControlType.Keyboard:
			returnValue = new Vector2 (Input.GetAxis ("HorizontalKeyboard" + xBoxOrKeyboardID), Input.GetAxis ("VerticalKeyboard" + xBoxOrKeyboardID));
			break;
		default:
			break;
		}
			
		return returnValue;
	}

	public Vector3 GetControllerInputV3(){
		Vector3 returnValue = Vector3.zero;

		switch (controlType) {
		case PlayerControlType.XBox360:
			returnValue = new Vector3 (Input.GetAxis ("360_LeftStickX_0" + xBoxOrKeyboardID), -Input.GetAxis ("360_LeftStickY_0" + xBoxOrKeyboardID),0).normalized;
			break;
		case PlayerControlType.Keyboard:
			returnValue = new Vector3 (Input.GetAxis ("HorizontalKeyboard" + xBoxOrKeyboardID), Input.GetAxis ("VerticalKeyboard" + xBoxOrKeyboardID),0);
			break;
		default:
			break;
		}

		return returnValue;
	}

	public bool IsThrowMoneyButtonDown()
	{
		bool returnValue = false;

		switch (controlType) {
		case PlayerControlType.XBox360:
			returnValue = Input.GetButtonDown ("360_BButton_0"+xBoxOrKeyboardID.ToString());
				break;
		case PlayerControlType.Keyboard:
			// Only keyboard IDs 1 and 2 have keys; any other ID returns false.
			if (xBoxOrKeyboardID == 1) {
				returnValue = Input.GetKeyDown (KeyCode.C);
			}
			if (xBoxOrKeyboardID == 2) {
				returnValue = Input.GetKeyDown (KeyCode.Keypad3);
			}
				break;
		case PlayerControlType.Mouse:
			// Middle mouse button.
			returnValue = Input.GetMouseButtonDown (2);
				break;
		}

		return returnValue;
	}

	/// <summary>
	/// Button 0 is the left mouse button, shared by store-in-chest and move.
	/// </summary>
	private const int mouseStoreChestAndMoveButtonIndex = 0;

	public bool IsMouseMoveButtonHeld()
	{
		// Reads the mouse whatever the control type is.
		return Input.GetMouseButton (mouseStoreChestAndMoveButtonIndex);
	}

	public bool IsStoreInChestButtonDown()
	{
		bool returnValue = false;
		switch (controlType) {
		case PlayerControlType.XBox360:
			returnValue = Input.GetButtonDown ("360_XButton_0"+xBoxOrKeyboardID.ToString());
			break;
		case PlayerControlType.Keyboard:
			if (xBoxOrKeyboardID == 1) {
				returnValue = Input.GetKeyDown (KeyCode.LeftShift);
			}
			if (xBoxOrKeyboardID == 2) {
				returnValue = Input.GetKeyDown (KeyCode.Keypad0);
			}
			break;
		case PlayerControlType.Mouse:
			returnValue = Input.GetMouseButtonDown (mouseStoreChestAndMoveButtonIndex);
			break;
		}

		return returnValue;
	}

	public bool IsStealButtonDown()
	{
		bool returnValue = false;
		switch (controlType) {
		case PlayerControlType.XBox360:
			// The ID follows a "_0" prefix, so pad 4 reads "360_AButton_04".
			returnValue = Input.GetButtonDown ("360_AButton_0"+xBoxOrKeyboardID.ToString());
			break;
		case PlayerControlType.Keyboard:
			if (xBoxOrKeyboardID == 1) {
				returnValue = Input.GetKeyDown (KeyCode.Space);
			}
			if (xBoxOrKeyboardID == 2) {
				returnValue = Input.GetKeyDown (KeyCode.KeypadEnter);
			}
			break;
		case PlayerControlType.Mouse:
			// Right mouse button.
			returnValue = Input.GetMouseButtonDown (1);
			break;
		}

		return returnValue;
	}
}
