using UnityEngine;
using UnityEngine.UI;

public class Visual_DepthOnY : MonoBehaviour {
	private float originalz;

	public float referenceheightMaze = 300;

	// Use this for initialization
	void Start () {
		// Stored once so the per-frame offset never accumulates.
		originalz = transform.position.z;
	}

	// LateUpdate is called once per frame, after all other scripts are called.
    void LateUpdate () {
		// Z grows with y so higher objects sit further back; with the default 300, y=150 gives
		// originalz+0.9999.
		transform.position = new Vector3(transform.position.x,transform.position.y, originalz + 0.9999f*(transform.position.y/(referenceheightMaze*.5f)));
	}
}
