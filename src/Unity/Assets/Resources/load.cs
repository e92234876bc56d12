/*
 * Drives the stage-select screen. It always unlocks stage 1, hides the lock overlays of stages
 * whose PlayerPrefs flag is on, and loads a stage scene only if its flag is on.
 */
using UnityEngine;

public class load : MonoBehaviour {
	public GameObject LOCK1;
	public GameObject LOCK2;
	public GameObject LOCK3;
	public GameObject LOCK4;
	public GameObject LOCK5;
	// Use this for initialization
	void Start () {
		PlayerPrefs.SetString ("stage1","on");
		if (PlayerPrefs.GetString ("stage1") == "on")
		{ 
			LOCK1.SetActive (false);
		}
		// The stage2 and stage3 flags are written by CPU.next and CPU2.next when a stage is
		// cleared.
		if (PlayerPrefs.GetString ("stage2") == "on")
		{ 
			LOCK2.SetActive (false);
		}
		if (PlayerPrefs.GetString ("stage3") == "on")
		{ 
			LOCK3.SetActive (false);
		}
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void getstage1()
	{
		if (PlayerPrefs.GetString ("stage1") == "on") 
			{
			Application.LoadLevel("lave1");
			}
	}

	public void getstage2()
	{ 
		if (PlayerPrefs.GetString ("stage2") == "on") 
			{
			Application.LoadLevel("lave2");
			}
	}

	public void getstage3()
	{ 
		if (PlayerPrefs.GetString ("stage3") == "on") 
			{
			Application.LoadLevel("lave3");
			}
	}
}
