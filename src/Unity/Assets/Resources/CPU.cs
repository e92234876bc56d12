/*
 * Runs one stage. It respawns the player's tank while lives remain and releases enemies from two
 * reserves onto four spawn points. It trims the reserve icons to match, and it ends the stage
 * either by loading the next level or by freezing time behind a game-over panel. Every check runs
 * again each frame in Update, in order, so later blocks see the flags and counts that earlier
 * blocks changed in the same frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class CPU : MonoBehaviour {
    public GameObject Enemy1;
    public GameObject Enemy2;
    public GameObject imageENM;
    /// <summary>
    /// Enemies of each type still waiting to spawn; they only ever decrease, and their sum drives
    /// the icon check and the stage-end check.
    /// </summary>
    public int ENM1;
    public int ENM2;
    public Transform pos1;
    public Transform pos2;
    public Transform pos3; 
    public Transform pos4;
    /// <summary>
    /// Set when a spawn point is used; once all four are set, they are cleared together, so the
    /// points are filled in rotation.
    /// </summary>
    public bool pos11 ;
	public bool pos12 ;
	public bool pos13 ;
	public bool pos14 ;
    public Animator anim;
	// Use this for initialization
	void Start () {

	}
	public GameObject planGameOver;
	public GameObject TANKP;
	public Transform postank;
	public GameObject TANK;
	/// <summary>
	/// Lives left; each tank spawn costs one, and next saves the value for the following stage.
	/// </summary>
	public int Health;
	public Text healthtext;
	bool chkgameover=false;
	// Update is called once per frame
	void Update () {
		if (TANK == null && Health>0)
		{ 
			Instantiate (TANKP, postank.position, postank.rotation);
			Health--;
			// Finds the new tank by its clone name, so the null check above can detect when it is
			// destroyed.
			TANK = GameObject.Find("PICSELART--TANK1(Clone)");
			healthtext.text = Health.ToString ();
		}
        imageENM = GameObject.FindWithTag("image");
		// Destroys one tagged icon per frame while the icon count differs from the reserve total;
		// for example, 5 icons with 4 enemies left loses one icon on the next frame.
		if (GameObject.FindGameObjectsWithTag("image").Length != ENM1 + ENM2)
		{
			Destroy (imageENM);
		}
		if (pos11 == true && pos12 == true && pos13 == true && pos14 == true)
		{
			pos11 = false;
			pos12 = false;
			pos13 = false;
			pos14 = false;
		}
		// Enemy1 fills free points while fewer than two ENM-tagged objects exist; the count is
		// queried again before each point.
		if (GameObject.FindGameObjectsWithTag("ENM").Length<2 && pos11 == false && ENM1 > 0)
        {
            Instantiate(Enemy1, pos1.position, pos1.rotation);
			pos11 = true;
			ENM1--;
        }
		if(GameObject.FindGameObjectsWithTag("ENM").Length<2 && pos12==false && ENM1 > 0)
        { 
            Instantiate(Enemy1, pos2.position, pos2.rotation);
			pos12 = true;
			ENM1--;
		}
		if(GameObject.FindGameObjectsWithTag("ENM").Length<2 && pos13==false && ENM1 > 0)
        { 
            Instantiate(Enemy1, pos3.position, pos3.rotation);
			pos13 = true;
			ENM1--;
		}
		if(GameObject.FindGameObjectsWithTag("ENM").Length<2 && pos14==false && ENM1 > 0)
        {
            Instantiate(Enemy1, pos4.position, pos4.rotation);
			pos14 = true;
			ENM1--;
		}

		if(GameObject.FindGameObjectsWithTag("ENM2").Length<2 && pos11==false && ENM2 > 0)
        {
            Instantiate(Enemy2, pos1.position, pos1.rotation);
			pos11 = true;
			ENM2--;
		}
		if(GameObject.FindGameObjectsWithTag("ENM2").Length<2 && pos12==false && ENM2 > 0)
        { 
            Instantiate(Enemy2, pos2.position, pos2.rotation);
			pos12 = true;
			ENM2--;
		}
		if(GameObject.FindGameObjectsWithTag("ENM2").Length<2 && pos13==false && ENM2 > 0)
        { 
            Instantiate(Enemy2, pos3.position, pos3.rotation);
			pos13 = true;
			ENM2--;
		}
		if(GameObject.FindGameObjectsWithTag("ENM2").Length<2 && pos14==false && ENM2 > 0)
        {
            Instantiate(Enemy2, pos4.position, pos4.rotation);
			pos14 = true;
			ENM2--;
		}

		// Once the Enemy1 reserve is empty, Enemy2 may fill free points until four enemies of both
		// tags are live.
		if(ENM1==0 && ENM2>0 && GameObject.FindGameObjectsWithTag("ENM2").Length + GameObject.FindGameObjectsWithTag("ENM").Length < 4 && pos11==false)
		{
			Instantiate(Enemy2, pos1.position, pos1.rotation);
			pos11 = true;
			ENM2--;
		}
		if(ENM1==0 && ENM2>0&& GameObject.FindGameObjectsWithTag("ENM2").Length + GameObject.FindGameObjectsWithTag("ENM").Length < 4 && pos12==false)
		{
			Instantiate(Enemy2, pos2.position, pos2.rotation);
			pos12 = true;
			ENM2--;
		}
		if(ENM1==0 && ENM2>0&& GameObject.FindGameObjectsWithTag("ENM2").Length + GameObject.FindGameObjectsWithTag("ENM").Length < 4 && pos13==false)
        {
			Instantiate(Enemy2, pos3.position, pos3.rotation);
			pos13 = true;
			ENM2--;
		}
		if(ENM1==0 && ENM2>0&& GameObject.FindGameObjectsWithTag("ENM2").Length + GameObject.FindGameObjectsWithTag("ENM").Length < 4 && pos14==false)
		{
			Instantiate(Enemy2, pos4.position, pos4.rotation);
			pos14 = true;
			ENM2--;
		}

		// The mirror case: once Enemy2 runs out, Enemy1 fills free points up to four live enemies.
		if(ENM2==0 && ENM1>0&& GameObject.FindGameObjectsWithTag("ENM2").Length + GameObject.FindGameObjectsWithTag("ENM").Length < 4 && pos11==false)
		{
			Instantiate(Enemy1, pos1.position, pos1.rotation);
			pos11 = true;
			ENM1--;
		}
		if(ENM2==0 && ENM1>0&& GameObject.FindGameObjectsWithTag("ENM2").Length + GameObject.FindGameObjectsWithTag("ENM").Length < 4 && pos12==false)
		{
			Instantiate(Enemy1, pos2.position, pos2.rotation);
			pos12 = true;
			ENM1--;
		}
		if(ENM2==0 && ENM1>0&& GameObject.FindGameObjectsWithTag("ENM2").Length + GameObject.FindGameObjectsWithTag("ENM").Length < 4 && pos13==false)
		{
			Instantiate(Enemy1, pos3.position, pos3.rotation);
			pos13 = true;
			ENM1--;
		}
		if(ENM2==0 && ENM1>0&& GameObject.FindGameObjectsWithTag("ENM2").Length + GameObject.FindGameObjectsWithTag("ENM").Length < 4 && pos14==false)
		{
			Instantiate(Enemy1, pos4.position, pos4.rotation);
			pos14 = true;
			ENM1--;
		}

		// The stage is won only when both reserves are empty and no tagged enemy remains; the
		// level change follows 3 seconds later.
		if (ENM1 + ENM2 == 0 && GameObject.FindGameObjectsWithTag("ENM2").Length+GameObject.FindGameObjectsWithTag("ENM").Length==0) 
		{
			Invoke ("next",3);
		}

		// Because && binds tighter than ||, this fires when the Animator is enabled before game
		// over was flagged, or whenever TANK is still null at this point.
		if ((anim.enabled == true)&&(chkgameover==false)||TANK==null)
		{
			Invoke ("gameover",1.5f);
			chkgameover = true;
		}
	}

	public void next()
	{ 
		PlayerPrefs.SetInt ("h", Health);
		PlayerPrefs.SetString ("stage2","on");
		Application.LoadLevel ("lave2");
	}
	public void gameover() 
	{
		planGameOver.SetActive (true);
		// A time scale of zero halts timed and physics updates, and Enemy stops moving while it is
		// zero.
		Time.timeScale = 0;
	}
}
