/*
 * Input device kinds a player may use; None means no device.
 */
using UnityEngine;

public enum PlayerControlType {
	None,
	XBox360,
	Keyboard,
	Mouse
}
