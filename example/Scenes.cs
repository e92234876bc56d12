// The game's scenes, built in code where Unity would load its scene files:
// the objects, the scripts attached to them and the scripts' fields wired.
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    public static void Register()
    {
        Engine.Register("menu", Menu);
        Engine.Register("load", Load);
        // Level's arguments are the stage and the counts of the two enemy kinds: stage 1 gets the
        // CPU director and every other stage gets CPU2, so "lave3" runs CPU2 with 6 tanks of each
        // kind.
        Engine.Register("lave1", () => Level(1, 4, 2));
        Engine.Register("lave2", () => Level(2, 4, 4));
        Engine.Register("lave3", () => Level(3, 6, 6));
    }

    /// <summary>
    /// The object joins Engine.Objects as soon as it is constructed. A box of width by height,
    /// centred on the position, is added only for a positive width, so markers made with the
    /// default 0 never touch anything.
    /// </summary>
    static GameObject Make(string name, float x, float y, string tag = "Untagged", float width = 0, float height = 0)
    {
        var obj = new GameObject(name) { tag = tag };
        obj.transform.position = new Vector3(x, y, 0);
        if (width > 0)
            obj.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
        return obj;
    }

    static void Menu()
    {
        var obj = Make("menu", 0, 0);
        obj.AddComponent<menu>().sound = obj.AddComponent<AudioSource>();
    }

    static void Load()
    {
        var select = Make("load", 0, 0).AddComponent<load>();
        select.LOCK1 = Make("LOCK1", -4, 0);
        select.LOCK2 = Make("LOCK2", -2, 0);
        select.LOCK3 = Make("LOCK3", 0, 0);
        select.LOCK4 = Make("LOCK4", 2, 0);
        select.LOCK5 = Make("LOCK5", 4, 0);
    }

    // A tank's front is its local -y; a shell flies along the muzzle's +x, so the muzzle is turned to the front.
    static Transform Muzzle(GameObject tank, string name)
    {
        // It is made at (0, -0.7) while the tank still stands unturned at the origin. Parenting
        // keeps the world place, so the local offset comes out as 0.7 along the tank's front; a
        // tank made elsewhere would give another offset.
        var muzzle = Make(name, 0, -0.7f).transform;
        // A turn of -90 degrees about z carries (1, 0) onto (0, -1), the tank's front.
        muzzle.rotation = Quaternion.Euler(0, 0, -90);
        muzzle.parent = tank.transform;
        return muzzle;
    }

    static GameObject EnemyTank(string name, string tag, int health, GameObject shell)
    {
        var tank = Make(name, 0, 0, tag, 1, 1);
        var enemy = tank.AddComponent<Enemy>();
        enemy.Health = health;
        enemy.bullet = shell;
        enemy.posbullet = Muzzle(tank, "muzzle");
        // Engine.Prefab takes the tank and its muzzle child out of the live scene. posbullet still
        // points at the prefab's muzzle, and Object.Instantiate repoints it at each copy's own
        // muzzle.
        return Engine.Prefab(tank);
    }

    static void Level(int stage, int enemies1, int enemies2)
    {
        var fier = Make("fier", 0, 0);
        fier.AddComponent<destroy>();
        var fier2 = Make("fier2", 0, 0);
        fier2.AddComponent<destroy>();
        var shell = Make("bullet", 0, 0, "bullet", 0.2f, 0.2f);
        var playerShell = shell.AddComponent<bullet>();
        (playerShell.fier, playerShell.fier2) = (fier, fier2);
        var enemyShell = Make("BulletEnm", 0, 0, "Untagged", 0.2f, 0.2f);
        // Only the enemy shell is a trigger, so any pair it is in reports OnTriggerEnter2D instead
        // of OnCollisionEnter2D.
        enemyShell.GetComponent<BoxCollider2D>().isTrigger = true;
        var enemyShellScript = enemyShell.AddComponent<BulletEnm>();
        (enemyShellScript.fier, enemyShellScript.fier2) = (fier, fier2);
        var player = Make("PICSELART--TANK1", 0, 0, "Player", 1, 1);
        player.AddComponent<Animator>();
        player.AddComponent<AudioSource>();
        player.AddComponent<MOVE>();
        Muzzle(player, "posbullet");
        // The templates are built live and then taken out, so they never start, update or collide;
        // the player's muzzle goes out with it as its child.
        foreach (var prefab in new[] { fier, fier2, shell, enemyShell, player })
            Engine.Prefab(prefab);

        // Walls 1 thick, centred 6.5 out, put the arena's inner faces at ±6.
        Make("wall", 0, 6.5f, "Untagged", 14, 1);
        Make("wall", 0, -6.5f, "Untagged", 14, 1);
        Make("wall", -6.5f, 0, "Untagged", 1, 14);
        Make("wall", 6.5f, 0, "Untagged", 1, 14);
        foreach (var (x, y) in new[] { (-1f, -5.5f), (-1f, -4.5f), (0f, -4.5f), (1f, -4.5f), (1f, -5.5f), (-3f, 0f), (3f, 0f) })
            Make("brick", x, y, "wall2", 1, 1);
        var eagle = Make("TANK-EGL", 0, -5.5f, "Untagged", 1, 1).AddComponent<Animator>();
        eagle.enabled = false;
        for (var i = 0; i < enemies1 + enemies2; i++)
            Make("icon", 7.5f, 5.5f - i * 0.5f, "image");
        var planreset = Make("planreset", 0, 0);
        planreset.SetActive(false);
        var pad = Make("touch", 0, 0).AddComponent<touch>();
        pad.bullet = shell;
        pad.planreset = planreset;

        // CPU and CPU2 share these field names, so they are set through dynamic binding; a field
        // missing from the chosen type throws only when the level is built. The cast gives the
        // conditional one type.
        dynamic director = stage == 1 ? Make("CPU", 0, 0).AddComponent<CPU>() : (MonoBehaviour)Make("CPU2", 0, 0).AddComponent<CPU2>();
        director.Enemy1 = EnemyTank("Enemy1", "ENM", 1, enemyShell);
        director.Enemy2 = EnemyTank("Enemy2", "ENM2", 2, enemyShell);
        director.ENM1 = enemies1;
        director.ENM2 = enemies2;
        director.pos1 = Make("pos1", -5.5f, 5.5f).transform;
        director.pos2 = Make("pos2", -2, 5.5f).transform;
        director.pos3 = Make("pos3", 2, 5.5f).transform;
        director.pos4 = Make("pos4", 5.5f, 5.5f).transform;
        director.anim = eagle;
        director.planGameOver = Make("planGameOver", 0, 0);
        director.planGameOver.SetActive(false);
        director.TANKP = player;
        // At (-3, -5.5), a turn of 180 degrees points the tank's front, its local -y, up the
        // arena.
        director.postank = Make("postank", -3, -5.5f).transform;
        director.postank.rotation = Quaternion.Euler(0, 0, 180);
        director.Health = 3;
        director.healthtext = Make("healthtext", 7.5f, -5.5f).AddComponent<Text>();
    }
}
