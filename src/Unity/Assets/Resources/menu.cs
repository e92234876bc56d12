using UnityEngine;

public class menu : MonoBehaviour {
	public AudioSource sound;
	// Use this for initialization
	void Start () {
		// Resets the carried lives to 3 each time the menu starts.
		PlayerPrefs.SetInt ("h", 3);
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void startgame()
	{
		sound.Play ();
		// The 0.7-second delay lets the click sound play before the scene changes.
		Invoke ("a",0.7f);
	}
	public void exit()
	{
		Application.Quit ();
	}
	void a()
	{ 
		Application.LoadLevel ("load");
	}
}
