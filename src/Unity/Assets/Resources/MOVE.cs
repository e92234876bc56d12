/*
 * Moves the player tank with W, A, S and D, turning it to face each direction and stepping 0.05
 * units per frame.
 */
using UnityEngine;

public class MOVE : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {
		if (Input.GetKey (KeyCode.W))
		{
			// Rotation x and y here are quaternion components, which are zero for a tank turned
			// only about z, so only the z angle takes effect.
			transform.rotation = Quaternion.Euler (new Vector3(transform.rotation.x,transform.rotation.y,180));
			transform.position = new Vector2(transform.position.x,transform.position.y+0.05f);
		}

		if (Input.GetKey (KeyCode.S))
		{ 
			transform.rotation = Quaternion.Euler (new Vector3(transform.rotation.x,transform.rotation.y, 0));
			transform.position = new Vector2(transform.position.x,transform.position.y-0.05f);
		}

		if (Input.GetKey (KeyCode.A))
		{ 
			transform.rotation = Quaternion.Euler (new Vector3(transform.rotation.x,transform.rotation.y, -90));
			transform.position = new Vector2(transform.position.x-0.05f,transform.position.y);
		}

		// Checked last, so holding D with another key keeps D's facing while both moves apply.
		if (Input.GetKey (KeyCode.D))
		{ 
			transform.rotation = Quaternion.Euler (new Vector3(transform.rotation.x,transform.rotation.y, 90));
			transform.position = new Vector2(transform.position.x+0.05f,transform.position.y);
		}
	}
}
