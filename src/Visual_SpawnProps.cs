/*
 * Scatters Prop copies at random positions and rotations inside a room centered on this object,
 * and parents them to it.
 */
using UnityEngine;
using UnityEngine.UI;

public class Visual_SpawnProps : MonoBehaviour {

	public GameObject Prop;
	public float RoomWidth = 20;
	public float RoomHeight = 20;
	public float PropsAmount = 10;
	public float wallSize = 2;
	public Vector3 SpawnOffset = new Vector3(0, 0, -6);

	// Use this for initialization
	void Start () {
		for(int i = 0; i < PropsAmount; i++) {
			// Each offset spans plus or minus half the room size minus wallSize; for example,
			// width 20 and wall 2 put x within -9 to 9.
			GameObject prop_instance = Instantiate(Prop, transform.position + SpawnOffset + new Vector3(Random.Range(-1.0f, 1.0f) * 0.5f * (RoomWidth - wallSize), Random.Range(-1.0f, 1.0f) * 0.5f * (RoomHeight - wallSize), 0), Quaternion.identity);
			prop_instance.transform.Rotate (new Vector3 (0, 0, Random.Range (0f, 360f)));
			prop_instance.transform.parent = this.transform;
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
