/*
 * Lets one of two keyboards move a highlight across a row of slot images and pick one. Each frame
 * Update reads that keyboard's left, right and choose keys, moves a clamped slot index, shows only
 * the image for that slot, and raises MadeASelection with the keyboard ID and slot when choose is
 * pressed.
 */
using UnityEngine;
using UnityEngine.UI;

public class KeyboardSelect : MonoBehaviour {

	public delegate void KeyboardSelectionEvent(int keyboardID, int selectedSlot);
	public event KeyboardSelectionEvent MadeASelection;

	[SerializeField]
	private int keyboardID;
	[SerializeField]
	private Image[] keyboardPositions;

	private const float sensitivityFactor = 0.7f;

	private int selectedSlot;
	private bool selectedASlot;

	public void DeSelect()
	{
		selectedASlot = false;
	}

	private void Awake()
	{
		// selectedSlot starts at zero, so slot 0's image is shown first.
		SwitchToKeyboardPosition (GetCurrentKeyboardPosition (selectedSlot));
	}

	private void Update()
	{
		bool slotLeftKey = false;
		bool slotRightKey = false;
		bool chooseButton = false;

		// Any keyboardID other than 1 or 2 reads no keys, so the highlight never moves and nothing
		// is chosen.
		if (keyboardID == 1) {
			slotLeftKey = Input.GetKeyDown (KeyCode.A);
			slotRightKey = Input.GetKeyDown (KeyCode.D);
			chooseButton = Input.GetButtonDown ("StealKeyboard1");
		}
		else if (keyboardID == 2) {
			slotLeftKey = Input.GetKeyDown (KeyCode.LeftArrow);
			slotRightKey = Input.GetKeyDown (KeyCode.RightArrow);
			chooseButton = Input.GetButtonDown ("StealKeyboard2");
		} 

		int difference = 0;
		if (slotLeftKey) {
			difference--;
		}
		if (slotRightKey) {
			difference++;
		}

		// Left and right in the same frame cancel to zero and nothing moves; at an edge the clamp
		// holds, e.g. with 3 images, slot 2 plus right gives 3, clamped back to 2.
		if (difference != 0) {
			selectedSlot = Mathf.Clamp (selectedSlot + difference, 0, keyboardPositions.Length-1);
			SwitchToKeyboardPosition (GetCurrentKeyboardPosition (selectedSlot));
		}

		if (chooseButton) {
			selectedASlot = true;

			// Raised on every choose press, even when the slot has not changed.
			if (MadeASelection != null) {
				MadeASelection (keyboardID, selectedSlot);
			}
		}
	}

	private Image GetCurrentKeyboardPosition(int currentSelection)
	{
		if (currentSelection > keyboardPositions.Length - 1 || currentSelection < 0) {
			Debug.LogWarning ("No Image for that selection. Errors will follow.");
			return null;
		}
		if (keyboardPositions [currentSelection] == null) {
			Debug.LogWarning ("Image is null. Errors will follow.");
			return null;
		}

		return keyboardPositions [currentSelection];
	}

	private void SwitchToKeyboardPosition(Image keyboardPosition)
	{
		foreach (Image position in keyboardPositions) {
			position.enabled = false;
		}

		keyboardPosition.enabled = true;
	}

}
