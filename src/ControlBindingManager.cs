/*
 * Carries up to four players' controller choices across scene loads: the holder survives loads and
 * its binding maps 1-based player IDs to inputs.
 */
using UnityEngine;


public class ControllerBindingHolder : MonoBehaviour
{
	public ControllerToPlayerBinding Binding;

	private void Awake()
	{
		DontDestroyOnLoad (gameObject);
	}
}

public class ControllerToPlayerBinding
{
	private PlayerInput[] playerInputs = new PlayerInput[4];

	public ControllerToPlayerBinding(PlayerInput playerOneInput, PlayerInput playerTwoInput, PlayerInput playerThreeInput, PlayerInput playerFourInput)
	{
		playerInputs [0] = playerOneInput;
		playerInputs [1] = playerTwoInput;
		playerInputs [2] = playerThreeInput;
		playerInputs [3] = playerFourInput;
	}

	public ControllerToPlayerBinding(){
	
	}

	/// <summary>
	/// playerID is 1-based, from 1 to 4; an unassigned slot yields a new mouse input instead of
	/// null.
	/// </summary>
	public PlayerInput GetInput(int playerID)
	{
		PlayerInput returnValue = playerInputs [playerID - 1];
		if (returnValue == null) {
			returnValue = new PlayerInput (PlayerControlType.Mouse);
		}

		return returnValue;
	}
}
