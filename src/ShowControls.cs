/*
 * Shows a darkened overlay with a controls image when this object's button is clicked, and hides
 * both as soon as any key or mouse button is held.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowControls : MonoBehaviour
{
	[SerializeField]
	private Image darkOverlay;
	[SerializeField]
	private Image controlsImage;

	private bool showingControls;

	private void Awake(){
		Button button = GetComponent<Button> ();
		// Without a Button component nothing ever shows the controls.
		if (button != null) {
			button.onClick.AddListener (OnButtonClick);
		}
	}

	private void OnButtonClick()
	{
		ShowTheControls ();
	}

	private void ShowTheControls()
	{
		darkOverlay.enabled = true;
		controlsImage.enabled = true;
		showingControls = true;
	}

	private void Update()
	{
		if (showingControls && Input.anyKey) {
			HideTheControls ();
		}
	}

	private void HideTheControls()
	{
		darkOverlay.enabled = false;
		controlsImage.enabled = false;
		showingControls = false;
	}
}
