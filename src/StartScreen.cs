/*
 * Runs the start screen: it relays each keyboard's slot choice to that player slot and, when a
 * slot drops a keyboard, clears that keyboard's selection. Once all four slots have a controller
 * it stores their choices in a persistent binding object and loads scene index 1.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class StartScreen : MonoBehaviour
{
	[SerializeField]
	private StartScreenSlot[] playerSlots;

	[SerializeField]
	private KeyboardSelect[] keyboardSelects;

	[SerializeField]
	private Image darkOverlay;

	private const int sceneToLoadIndex = 1;

	private void Awake()
	{
		// Stores an empty array under "winners" each time the start screen wakes.
		PlayerPrefsX.SetIntArray ("winners", new int[0]);

		ListenToKeyboardSelections ();
		ListenToSlotDeselections ();
	}

	private void OnKeyboardSelection(int keyboardID, int selectedSlot)
	{
		// selectedSlot is used directly as a playerSlots index.
		if (playerSlots [selectedSlot] == null) {
			Debug.LogWarning ("no slot assigned to startscreenscript for that index.");
			return;
		}

		playerSlots [selectedSlot].KeyboardSelectsThisSlot (keyboardID);
	}

	private void OnSlotKeyboardDeselection(int keyboardID)
	{
		// keyboardSelects is indexed by keyboard ID minus one, so keyboard 1 is entry 0.
		if (keyboardSelects [keyboardID-1] == null) {
			Debug.LogWarning ("no keyboardSelect for that image");
			return;
		}

		keyboardSelects [keyboardID - 1].DeSelect ();
	}

	private void Update()
	{
		if (AreAllPlayersActive ()) {

			// AddComponent runs the holder's Awake at once, so the object is marked to survive
			// before LoadScene runs.
			GameObject bindingGO = new GameObject ("ControllerToPlayerBinding");
			ControllerBindingHolder binder = bindingGO.AddComponent<ControllerBindingHolder> ();

			// Reads exactly slots 0 to 3, so playerSlots must hold at least four entries.
			binder.Binding = new ControllerToPlayerBinding (
				playerSlots [0].ChosenController, 
				playerSlots [1].ChosenController, 
				playerSlots [2].ChosenController,
				playerSlots [3].ChosenController);
			darkOverlay.enabled = true;

			SceneManager.LoadScene (sceneToLoadIndex);
		}
	}

	private bool AreAllPlayersActive()
	{
		// An empty playerSlots array counts as all active.
		foreach (StartScreenSlot s in playerSlots) {
			if (s.ChosenController == null) {
				return false;
			}
		}

		return true;
	}

	private void ListenToKeyboardSelections(){
		foreach(KeyboardSelect select in keyboardSelects){
			select.MadeASelection += OnKeyboardSelection;
		}
	}

	private void ListenToSlotDeselections()
	{
		foreach(StartScreenSlot slot in playerSlots){
			slot.DeselectedKeyboard += OnSlotKeyboardDeselection;
		}
	}

	private void OnDestroy()
	{
		foreach(KeyboardSelect select in keyboardSelects){
			if (select == null) {
				continue;
			}
			select.MadeASelection -= OnKeyboardSelection;
		}

		foreach(StartScreenSlot slot in playerSlots){
			if (slot == null) {
				continue;
			}
			slot.DeselectedKeyboard -= OnSlotKeyboardDeselection;
		}
	}
}
