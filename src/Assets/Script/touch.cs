/*
 * Drives a tank from on-screen button events: press and release handlers set or clear one of four
 * direction flags, and Update moves and turns the tank each frame while a flag is set. The tank
 * and its muzzle are searched for by name, and their transform, animator and audio source are
 * taken from them. A fire press sets a flag, Update spawns one bullet, and a half-second repeating
 * timer lets it fire again.
 */
using UnityEngine;
using UnityEngine.UI;

public class touch : MonoBehaviour
{
    public GameObject TANKP;
    public GameObject posbulletp;
    public Transform tank;
    public bool chkdown;
    public bool chkdonwD;
    public bool chkdonwR;
    public bool chkdonwL;
    public GameObject bullet; 
    public GameObject planreset;
    public Transform posbullet;
    public Animator anim;
    public GameObject chkbullet;
    public AudioSource soundtank;
    bool chkfire;
    bool chkfired;

    // Use this for initialization
    void Start()
    {
        // FireFalse2 runs at once and then every 0.5 s, clearing chkfired, so holding fire gives
        // at most one shot per half second.
        InvokeRepeating("FireFalse2",0,.5f);
    }

    // Update is called once per frame
    void Update()
    {
        // The name search runs only while both references are still null.
        if (TANKP == null && posbulletp == null)
        {
            TANKP = GameObject.Find("PICSELART--TANK1(Clone)");
            posbulletp = GameObject.Find("posbullet");
        }
        if (TANKP!= null && posbulletp != null)
        {
            // These component lookups repeat every frame once both objects exist.
            soundtank = TANKP.GetComponent<AudioSource>();
            tank = TANKP.transform;
            posbullet = posbulletp.transform;
            anim = tank.GetComponent<Animator>();
        }
        // A timeScale of 0 is the pause set by puse, so movement and firing stop while paused.
        if (tank !=null && Time.timeScale != 0)
        {
            if (chkfire == true && chkfired == false)
            {
                Fire();
                chkfired = true;
            }

            if (chkdown)
            {
                
                // The z angle sets facing: 180 for this flag, 0 for down, 90 for right, -90 for
                // left. Each step is 0.05 units per frame, not scaled by frame time, so at 60 fps
                // the tank moves 3 units per second.
                tank.rotation = Quaternion.Euler(new Vector3(tank.rotation.x,tank.rotation.y,180));
                tank.position = new Vector2(tank.position.x,tank.position.y + .05f);
            }
            if (chkdonwD)
            {
                tank.rotation = Quaternion.Euler(new Vector3(tank.rotation.x, tank.rotation.y, 0));
                tank.position = new Vector2(tank.position.x, tank.position.y - .05f);
            }
            if (chkdonwR)
            {
                tank.rotation = Quaternion.Euler(new Vector3(tank.rotation.x, tank.rotation.y, 90));
                tank.position = new Vector2(tank.position.x + .05f, tank.position.y);
            }
            if (chkdonwL)
            {
                tank.rotation = Quaternion.Euler(new Vector3(tank.rotation.x, tank.rotation.y, -90));
                tank.position = new Vector2(tank.position.x - .05f, tank.position.y);
            }
        }
           
    }
    /// <summary>
    /// Starts moving only if no other direction flag is set, so one direction is active at a time.
    /// </summary>
    public void donw()
    {
        if (tank != null)
        {
          if (!chkdonwD && !chkdonwR && !chkdonwL)
          {
            chkdown = true;
            anim.SetBool("walk", true);
            soundtank.Play();
          }
        }
    }
    /// <summary>
    /// A release stops the walk animation and pauses the sound.
    /// </summary>
    public void up()
    {
        if (tank != null)
        {
            anim.SetBool("walk", false);
            chkdown = false;
            soundtank.Pause();
        }
    }
    public void DonwD()
    {
        if (tank != null)
        {
            if (!chkdown && !chkdonwR && !chkdonwL)
            {
                chkdonwD = true;
                anim.SetBool("walk", true);
                soundtank.Play();
            }
        }
    }
    public void UPD()
    {
        if (tank != null)
        {
            anim.SetBool("walk", false);
            chkdonwD = false;
            soundtank.Pause();
        }
    }
    public void DonwR()
    {
        if (tank != null)
        {
            if (!chkdown && !chkdonwD && !chkdonwL)
            {
                chkdonwR = true;
                anim.SetBool("walk", true);
                soundtank.Play();
            }
        }
    }
    public void UPR()
    {
        if (tank != null)
        {
            anim.SetBool("walk", false);
            chkdonwR = false;
            soundtank.Pause();
        }
    }
    public void DonwL()
    {
        if (tank != null)
        {
            if (!chkdown && !chkdonwD && !chkdonwR)
            {
                chkdonwL = true;
                anim.SetBool("walk", true);
                soundtank.Play();
            }
        }
    }
    public void UPL()
    {
        if (tank != null)
        {
            anim.SetBool("walk", false);
            chkdonwL = false;
            soundtank.Pause();
        }
    }
    public void Fire()
    {
        // FindWithTag gives null when no active object has the tag, so only one bullet exists in
        // the scene at a time.
        chkbullet = GameObject.FindWithTag("bullet");
        if (tank != null && chkbullet == null)
        {
            Instantiate(bullet, posbullet.position, posbullet.rotation);
        }
    }
    public void FireTrue()
    {
        chkfire = true;
    }
    public void FireFalse()
    {
        chkfire = false;
    }
    public void FireFalse2()
    {
        chkfired = false;
    }
    /// <summary>
    /// Any timeScale other than 1 takes the resume branch.
    /// </summary>
    public void puse()
    {
        if (Time.timeScale == 1)
        {
            planreset.SetActive(true);
            Time.timeScale = 0;
        }
        else
        {
            Time.timeScale = 1;
            planreset.SetActive(false);
        }
    }
    public void reset()
    {
        // timeScale is global and outlives the scene load, so it is set back to 1 in case reset
        // was called while paused.
        Application.LoadLevel("lave1");
        Time.timeScale = 1;
    }
}
