/*
 * Drives the player's projectile. It flies along local x for up to 3 seconds, and on collision it
 * takes one Health point from an enemy tank, destroying it with an explosion at zero, or breaks a
 * wall.
 */
using UnityEngine;

public class bullet : MonoBehaviour {

	// Use this for initialization
	void Start () {
		Destroy(gameObject,3);
	}

	// Update is called once per frame
	void Update () {
		transform.Translate(0.1f, 0, 0);
	}
	public GameObject fier;
	public GameObject fier2;
	public Enemy enemy;
	void OnCollisionEnter2D(Collision2D  col)
	{ 
		if(col.gameObject.name == "wall")
		{
			Instantiate (fier, transform.position, transform.rotation);
			Destroy(gameObject);
		}

		if(col.gameObject.tag == "wall2")
		{ 
			Instantiate (fier,col.transform.position, transform.rotation);
			Destroy(col.gameObject);
			Destroy(gameObject);
		}
		if (col.gameObject.tag == "ENM")
		{
			// Destroy waits until the end of the frame, so the bullet's position is still valid
			// for the effect spawned after it.
			col.gameObject.GetComponent<Enemy> ().Health -= 1;
				Destroy (gameObject);
				Instantiate (fier, transform.position, transform.rotation);
				if (col.gameObject.GetComponent<Enemy> ().Health == 0) {
					Instantiate (fier2, col.transform.position, transform.rotation);
					Destroy (col.gameObject);
					Destroy (gameObject);

				}
		}
		if (col.gameObject.tag == "ENM2")
		{
			// ENM2 tanks use the same Enemy component, so both tags share this damage rule.
			col.gameObject.GetComponent<Enemy> ().Health -= 1;
			Destroy (gameObject);
			Instantiate (fier, transform.position, transform.rotation);
				if (col.gameObject.GetComponent<Enemy> ().Health == 0) {
					Instantiate (fier2, col.transform.position, transform.rotation);
					Destroy (col.gameObject);
					Destroy (gameObject);

				}

		}
		if(col.gameObject.name == "TANK-EGL")
		{
			Instantiate (fier,col.transform.position, col.transform.rotation);
			// As in BulletEnm, enabling this Animator is what the stage controllers read to start
			// game over.
			col.gameObject.GetComponent<Animator> ().enabled = true;
			Destroy(gameObject);
		}
	}
}
