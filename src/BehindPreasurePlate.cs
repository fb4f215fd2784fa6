using UnityEngine;

/// <summary>
/// Only a collider tagged Player removes the door object entirely.
/// </summary>
public class BehindPreasurePlate : MonoBehaviour {

    public GameObject door;

	// Use this for initialization
	void Start () {
        
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    void OnTriggerEnter2D(Collider2D col)
    {
        if(col.tag == "Player")
        {
            Destroy(door);
        }
    }
}
