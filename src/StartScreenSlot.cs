/*
 * One player's slot on the start screen, recording which controller that player will use. A pad
 * button claims the slot for that player's Xbox pad, a KeyboardSelect choice assigns a keyboard,
 * and clicking the slot's Button assigns the mouse; a pad choice is not replaced by keyboard or
 * mouse. Each change redraws the slot, and losing a keyboard to the mouse raises
 * DeselectedKeyboard with that keyboard's ID.
 */
using UnityEngine;
using UnityEngine.UI;

public class StartScreenSlot : MonoBehaviour {

	public delegate void startScreenSlotEvent(int previouscontrollerID);

	public event startScreenSlotEvent DeselectedKeyboard;

	[SerializeField]
	private int playerID;
	[SerializeField]
	private Image pressImage;
	[SerializeField]
	private Image xBoxButtonImage;
	[SerializeField]
	private Image playerImage;
	[SerializeField]
	private Image controllerImage;
	[SerializeField]
	private Text controllerIDText;
	[SerializeField]
	private Image controllerxBoxIndicatorImage;
	[SerializeField]
	private Sprite[] playerSpritesByID = new Sprite[4];
	[SerializeField]
	private Sprite[] xBoxButtonSpritesByID = new Sprite[4];
	[SerializeField]
	private Sprite[] xBoxIndicatorSprites = new Sprite[4];
	[SerializeField]
	private Sprite[] controllerSprites;

	private const int amountOfControlTypes = 3;

	private PlayerInput chosenController;

	public PlayerInput ChosenController{
		get{ 
			return chosenController; 
		}
		private set{
		}
	}

	public void KeyboardSelectsThisSlot(int keyboardPlayerID)
	{
		// A slot already on an Xbox pad ignores keyboard choices.
		if (chosenController == null || chosenController.ControlType != PlayerControlType.XBox360) {
			chosenController = new PlayerInput (PlayerControlType.Keyboard, keyboardPlayerID);
			UpdateGraphic ();
		}
	}

	private void Awake()
	{
		// playerID is 1-based, so player 1 uses sprite index 0.
		playerImage.sprite = playerSpritesByID [playerID - 1];
		xBoxButtonImage.sprite = xBoxButtonSpritesByID [playerID - 1];

		ListenToButtonClick ();
		CheckForFilledInControllerSprites ();
	}

	private void CheckForFilledInControllerSprites(){
		// Needs at least three sprites, since UpdateGraphic uses 0 for Xbox, 1 for keyboard and 2
		// for mouse; a shortfall only logs a warning.
		if (controllerSprites.Length >= amountOfControlTypes) {
			for (int i = 0; i < controllerSprites.Length; i++) {
				if (controllerSprites [i] == null) {
					Debug.LogWarning ("Please fill in the graphics for all control types. Errors will follow.");
				}
			}
		} else {
			Debug.LogWarning ("Incorrect amount of controller sprites: there are more controller types than sprites");
		}
	}

	private void OnButtonClicked(){
		bool settingPlayerToMouse = false;

		// Empty and keyboard slots switch to mouse, clicking a mouse slot builds a new mouse
		// input, and an Xbox slot ignores the click.
		if (chosenController == null) {
			settingPlayerToMouse = true;
		} else if (chosenController.ControlType != PlayerControlType.XBox360) {
			settingPlayerToMouse = true;

			// Tells listeners which keyboard lost this slot so its selection can be cleared.
			if (chosenController.ControlType == PlayerControlType.Keyboard && DeselectedKeyboard != null) {
				DeselectedKeyboard (chosenController.XBoxOrKeyboardID);
			}
		}

		if (settingPlayerToMouse) {
			chosenController = new PlayerInput (PlayerControlType.Mouse);
			UpdateGraphic ();
		}
	}

	private void Update()
	{
		// Each slot watches one button on the pad matching its player ID: A on pad 1, B on pad 2,
		// X on pad 3, Y on pad 4.
		if (playerID == 1 && Input.GetButtonDown ("360_AButton_01")) {
			chosenController = new PlayerInput (PlayerControlType.XBox360, 1);
			UpdateGraphic ();
		}
		if (playerID == 2 && Input.GetButtonDown ("360_BButton_02")) {
			chosenController = new PlayerInput (PlayerControlType.XBox360, 2);
			UpdateGraphic();
		}
		if (playerID == 3 && Input.GetButtonDown ("360_XButton_03")) {
			chosenController = new PlayerInput (PlayerControlType.XBox360, 3);
			UpdateGraphic();
		}
		if (playerID == 4 && Input.GetButtonDown ("360_YButton_04")) {
			chosenController = new PlayerInput (PlayerControlType.XBox360, 4);
			UpdateGraphic();
		}
	}
		
	private void UpdateGraphic()
	{
		// Hides the press prompt, pad button hint, ID text and pad indicator, then shows again
		// only what the current control type needs.
		pressImage.enabled = false;
		xBoxButtonImage.enabled = false;
		playerImage.enabled = true;
		controllerImage.enabled = true;
		controllerIDText.enabled = false;
		controllerxBoxIndicatorImage.enabled = false;

		if (chosenController.ControlType == PlayerControlType.XBox360) {
			controllerImage.sprite = controllerSprites [0];
			controllerxBoxIndicatorImage.enabled = true;

			// Indexed by the slot's player ID, which equals the pad number because Update binds
			// pad n to player n.
			controllerxBoxIndicatorImage.sprite = xBoxIndicatorSprites [playerID-1];
		} else if (chosenController.ControlType == PlayerControlType.Keyboard) {
			controllerImage.sprite = controllerSprites [1];
			controllerIDText.enabled = true;


			// Shows the keyboard's ID as text.
			controllerIDText.text = ChosenController.XBoxOrKeyboardID.ToString ();
		} else if (chosenController.ControlType == PlayerControlType.Mouse) {
			controllerImage.sprite = controllerSprites [2];
		} else {
			controllerImage.sprite = null;
		}
	}

	private void ListenToButtonClick(){
		Button button = GetComponent<Button> ();
		if (button == null) {
			Debug.LogWarning ("no Button on startscreenslot. Mouse input impossible");
			return;
		}

		button.onClick.AddListener (OnButtonClicked);
	}

	private void OnDestroy(){
		// Removes the listener that ListenToButtonClick added.
		Button button = GetComponent<Button> ();
		if (button == null) {
			return;
		}

		button.onClick.RemoveListener (OnButtonClicked);
	}
}
