/*
 * Drives a projectile fired at the player. It flies along its local x axis for up to 3 seconds.
 * When it enters a trigger, it reacts by what it hit: it spawns effects, removes itself and
 * sometimes removes the target.
 */
using UnityEngine;

public class BulletEnm : MonoBehaviour {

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
	void OnTriggerEnter2D(Collider2D  col)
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
		if(col.gameObject.tag == "Player")
		{ 
			Instantiate (fier2,col.transform.position, transform.rotation);
			Destroy(col.gameObject);
			Destroy(gameObject);
		}
		if(col.gameObject.name == "TANK-EGL")
		{
			Instantiate (fier,col.transform.position, col.transform.rotation);
			// CPU and CPU2 begin game over once their anim Animator becomes enabled.
			col.gameObject.GetComponent<Animator> ().enabled = true;
			Destroy(gameObject);
		}
	}
}
