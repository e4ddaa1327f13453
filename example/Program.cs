// The start: does the host's part for the scripts in src/ on the Unity stand-in in stubs/. It builds
// the "Castle wireframe" scene (art left out), plays the frames, acts as the player and prints
// what happens.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    const float Step = 0.05f;

    public static void BuildScene()
    {
        var canvas = new GameObject("Canvas").transform;
        foreach (var text in new[] { "Text_KILLS", "Text_Wave", "Text_Wave_Number" })
        {
            Child(text, canvas).AddComponent<Text>();
        }
        Child("slider_hp", canvas).AddComponent<Slider>();
        var blood = Child("PanelBlood", canvas);
        blood.AddComponent<OnDamage>();
        blood.SetActive(false);
        Child("PanelEnd", canvas).SetActive(false);
        new GameObject("Door");
        new GameObject("Wall");
        new GameObject("Player").AddComponent<PlayerManager>().transform.position = new Vector3(-41.9f, 1.482f, 72.5f);
        // The zombie prefabs stay out of play under an inactive holder.
        var prefabs = new GameObject("Prefabs");
        prefabs.SetActive(false);
        var manager = new GameObject("GameManager").AddComponent<GameManager>();
        manager.zabor = new GameObject("Fence");
        manager.enemy1 = Zombie("ZombieRig", prefabs.transform);
        manager.enemy2 = Zombie("ZombieRig_1", prefabs.transform);
        manager.enemy3 = Zombie("ZombieRig_2", prefabs.transform);
        manager.enemy4 = Zombie("ZombieRig_3", prefabs.transform);
    }

    static GameObject Child(string name, Transform parent)
    {
        var child = new GameObject(name);
        child.transform.parent = parent;
        return child;
    }

    static GameObject Zombie(string name, Transform holder)
    {
        var zombie = Child(name, holder);
        zombie.AddComponent<Animator>();
        zombie.AddComponent<CapsuleCollider>();
        zombie.AddComponent<ZombyController>();
        zombie.AddComponent<Follow>();
        return zombie;
    }

    /// <summary>A shot: its flash and a bullet, to be hit on a later frame, once it has started.</summary>
    public static GameObject Fire()
    {
        new GameObject("Flash").AddComponent<Dlt>();
        var bullet = new GameObject("Bullet");
        var script = bullet.AddComponent<BulletScript>();
        script.destroyAfter = 5;
        script.minDestroyTime = 0.5f;
        script.maxDestroyTime = 1;
        return bullet;
    }

    /// <summary>Delivers the bullet's collision with the target, as physics would.</summary>
    public static void Hit(GameObject bullet, GameObject target) =>
        bullet.SendMessage("OnCollisionEnter", new Collision
        {
            gameObject = target,
            contacts = new[] { new ContactPoint { point = target.transform.position, normal = Vector3.up } }
        });

    public static GameObject[] Zombies() => Host.Scene.Where(o => o.name.EndsWith("(Clone)")).ToArray();

    static void Main()
    {
        // print and Debug.Log go to standard error: the engine's log is left out of this run.
        System.Console.SetError(System.IO.TextWriter.Null);
        Host.Scenes["Castle wireframe"] = BuildScene;
        Host.Load("Castle wireframe");
        GameObject bullet = null;
        string last = null;
        bool ended = false;
        for (int frame = 1; ; frame++)
        {
            Host.Frame(Step);
            float time = frame * Step;
            var canvas = GameObject.Find("Canvas").transform;
            var player = GameObject.Find("Player").transform;
            string Show(string name) => canvas.Find(name).GetComponent<Text>().text;
            bool On(string name) => canvas.Find(name).gameObject.activeSelf;

            // From 15 s on, six shots a second apart: the first at the wall, five at one zombie.
            int shot = (frame - 300) / 20;
            if (frame >= 300 && shot < 6 && frame % 20 == 0)
            {
                bullet = Fire();
            }
            else if (frame >= 300 && shot < 6 && frame % 20 == 1)
            {
                var target = shot == 0 ? GameObject.Find("Wall") : Zombies()[0];
                System.Console.WriteLine($"{time,6:0.00} s  shot hits {target.name}");
                Hit(bullet, target);
            }

            // In wave 2 the player walks along the first zombie row at its own height, over one
            // zombie a second, until the end panel shows.
            var at = player.position;
            if (Show("Text_Wave_Number") == "WAVE: 2" && !On("PanelEnd"))
            {
                if (at.z == 72.5f)
                {
                    System.Console.WriteLine($"{time,6:0.00} s  the player, back at ({at.x}, {at.y}, {at.z}), walks along the first zombie row");
                }
                player.position = at.z == 72.5f ? new Vector3(-111.05f, at.y, 22.59f) : at + new Vector3(1.5f * Step, 0, 0);
            }
            ended |= On("PanelEnd");

            if (Show("Text_Wave_Number") == null)
            {
                continue; // the scene was loaded again and starts on the next frame
            }
            var slider = canvas.Find("slider_hp").GetComponent<Slider>().value;
            var fence = GameObject.Find("GameManager").GetComponent<GameManager>().zabor.activeSelf;
            var state = $"{Show("Text_Wave_Number")} | {Show("Text_KILLS")} | HP {slider:0.00} | blood {On("PanelBlood")} | end {On("PanelEnd")} | fence {fence} | zombies {Zombies().Length}";
            if (state != last || frame % 200 == 0)
            {
                System.Console.WriteLine($"{time,6:0.00} s  {Show("Text_Wave"),-32} | door {GameObject.Find("Door").transform.position.y:0.00} | {state}");
                last = state;
            }
            if (ended && Show("Text_Wave_Number") == "WAVE: 1")
            {
                return;
            }
        }
    }
}
