/*
 * Plays the scene that Program.BuildScene builds through the Host frame loop, 0.05 s a frame. It
 * checks waves, zombie walking and attacks, shots and kills, bullet lifetimes, the HP display and
 * the two flash effects by reading UI texts, Animator states and Host.Scene. xUnit makes a new
 * instance for each test, so the constructor reloads the scene every time and no test sees objects
 * from another.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The stand-in keeps one scene in static state.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test plays the "Castle wireframe" scene that the start builds.</summary>
public class GameTests
{
    readonly Transform canvas;
    readonly GameObject player;

    public GameTests()
    {
        Host.Scenes["Castle wireframe"] = Program.BuildScene;
        Host.Load("Castle wireframe");
        canvas = GameObject.Find("Canvas").transform;
        player = GameObject.Find("Player");
    }

    /// <summary>
    /// Rounds to whole frames, so 9.8 s plays 196 frames; a float quotient that lands just below a
    /// whole number still gives that number.
    /// </summary>
    static void Play(float seconds)
    {
        for (int frames = (int)System.MathF.Round(seconds / 0.05f); frames > 0; frames--)
        {
            Host.Frame(0.05f);
        }
    }

    string Show(string text) => canvas.Find(text).GetComponent<Text>().text;

    static bool IsIn(GameObject zombie, string state, int last) =>
        Enumerable.Range(1, last).Any(n => zombie.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName(state + n));

    [Fact]
    public void WavesCountDownOpenTheFenceSinkTheDoorThenStartAgainWithNewZombies()
    {
        // One frame runs every Start. After it the first wave stands as 180 clones of the four
        // prefabs: 81 on the row at z 22.59 and 99 on the row 1.5 behind it.
        Play(0.05f);
        var zombies = Program.Zombies();
        var fence = GameObject.Find("GameManager").GetComponent<GameManager>().zabor;
        Assert.Equal("WAVE: 1", Show("Text_Wave_Number"));
        Assert.Equal(180, zombies.Length);
        Assert.All(zombies, z => Assert.Contains(z.name, new[] { "ZombieRig(Clone)", "ZombieRig_1(Clone)", "ZombieRig_2(Clone)", "ZombieRig_3(Clone)" }));
        Assert.Equal(81, zombies.Count(z => z.transform.position.z == 22.59f));
        Assert.Equal(99, zombies.Count(z => z.transform.position.z == 22.59f - 1.5f));

        // Timeline: at 9.85 s the wave text counts down to the start and the fence is still up. At
        // 11.85 s the fence is hidden, the door has sunk to about -4 and the text counts the
        // survival time.
        Play(9.8f);
        Assert.StartsWith("START ZOMBIE WAVE: ", Show("Text_Wave"));
        Assert.True(fence.activeSelf);
        Play(2);
        Assert.False(fence.activeSelf);
        Assert.InRange(GameObject.Find("Door").transform.position.y, -4.1f, -4);
        Assert.StartsWith("TO SURVIVE: ", Show("Text_Wave"));

        // With the player moved to the origin, wave 1 still shows at 69.65 s. By 70.25 s wave 2
        // has begun: the fence is back, the player is at its start position, and all first-wave
        // clones are gone, with 180 new ones in their place.
        player.transform.position = new Vector3();
        Play(57.8f);
        Assert.Equal("WAVE: 1", Show("Text_Wave_Number"));
        Play(0.6f);
        Assert.Equal("WAVE: 2", Show("Text_Wave_Number"));
        Assert.True(fence.activeSelf);
        Assert.Equal(new Vector3(-41.9f, 1.482f, 72.5f), player.transform.position);
        Assert.Empty(zombies.Intersect(Host.Scene));
        Assert.Equal(180, Program.Zombies().Length);
    }

    [Fact]
    public void ZombiesWalkTurnAndAttackAtMostOnceASecondButNotOnceDead()
    {
        Play(0.1f);
        var zombies = Program.Zombies().Take(2).ToArray();
        var hp = player.GetComponent<PlayerManager>();
        var start = player.transform.position;
        var near = zombies[0].transform.position + new Vector3(0.75f, 0, 0.5f);
        Assert.All(zombies, z => Assert.True(IsIn(z, "Walking", 5)));
        Play(2);
        // Toward the player, at (-41.9, 72.5) from (-109.05, 22.59): a yaw of 53.4 degrees.
        Assert.InRange(zombies[0].transform.rotation.eulerAngles.y, 53, 54);

        // Both in range at once: both attack, but the player loses 5 HP once.
        player.transform.position = near;
        Play(0.05f);
        Assert.All(zombies, z => Assert.True(IsIn(z, "Attack", 3)));
        Assert.Equal(95, hp.playerHP);
        player.transform.position = start;
        // 21 frames away and then one frame in range: the second 5 HP loss comes just over a
        // second after the first.
        Play(1.05f);
        Assert.All(zombies, z => Assert.True(IsIn(z, "Walking", 5)));
        player.transform.position = near;
        Play(0.05f);
        Assert.Equal(90, hp.playerHP);

        foreach (var zombie in zombies)
        {
            zombie.GetComponent<Follow>().rip = true;
        }
        var rotation = zombies[0].transform.rotation;
        player.transform.position = start;
        Play(1.5f);
        player.transform.position = near;
        Play(0.05f);
        Assert.Equal(90, hp.playerHP);
        Assert.True(IsIn(zombies[0], "Attack", 3));
        Assert.Equal(rotation, zombies[0].transform.rotation);
    }

    [Fact]
    public void FiveHitsKillAZombieAndCountTheKill()
    {
        // The bullet is made before playing so that its Start has run before any hit is delivered.
        var bullet = Program.Fire();
        Play(0.1f);
        var zombie = Program.Zombies()[0];
        Program.Hit(bullet, GameObject.Find("Wall"));
        for (int hit = 0; hit < 4; hit++)
        {
            Program.Hit(bullet, zombie);
        }
        // The wall hit and four zombie hits leave 20 hp, no death and a kills text still unset.
        Assert.Equal(20, zombie.GetComponent<ZombyController>().hp);
        Assert.False(zombie.GetComponent<Follow>().rip);
        Assert.Null(Show("Text_KILLS"));

        Program.Hit(bullet, zombie);
        Assert.True(IsIn(zombie, "Rip", 5));
        // On death the collider shrinks to height 0.1 and radius 0.2.
        Assert.Equal(0.1f, zombie.GetComponent<CapsuleCollider>().height);
        Assert.Equal(0.2f, zombie.GetComponent<CapsuleCollider>().radius);
        Assert.True(zombie.GetComponent<Follow>().rip);
        Assert.Equal(1, GameObject.Find("GameManager").GetComponent<GameManager>().kills);
        Assert.Equal("KILLS: 1", Show("Text_KILLS"));

        // A dead zombie keeps its collider: another hit neither hurts it nor counts again.
        Program.Hit(bullet, zombie);
        Assert.Equal(0, zombie.GetComponent<ZombyController>().hp);
        Assert.Equal("KILLS: 1", Show("Text_KILLS"));
    }

    [Fact]
    public void BulletsGoAfterTheirLifetimeOrAfterAnImpact()
    {
        var flying = Program.Fire();
        var onImpact = Program.Fire();
        onImpact.GetComponent<BulletScript>().destroyOnImpact = true;
        var delayed = Program.Fire();
        Play(0.05f);
        Program.Hit(onImpact, GameObject.Find("Wall"));
        Program.Hit(delayed, GameObject.Find("Wall"));
        // Destroy is carried out at the end of a frame, so one frame after the hits the bullet
        // that was set to go on impact has left the scene.
        Play(0.05f);
        Assert.DoesNotContain(onImpact, Host.Scene);
        Assert.Contains(delayed, Host.Scene);
        // The start's bullets go 0.5 to 1 s after an impact, and 5 s after they start.
        Play(1);
        Assert.DoesNotContain(delayed, Host.Scene);
        // The unhit bullet started in the first frame. It is still in the scene after 4.8 s played
        // in all and is gone after 5.1 s.
        Play(3.7f);
        Assert.Contains(flying, Host.Scene);
        Play(0.3f);
        Assert.DoesNotContain(flying, Host.Scene);
    }

    [Fact]
    public void PlayerShowsHpAndBloodAndEndsAtZeroHpThenTheSceneLoadsAgain()
    {
        var hp = player.GetComponent<PlayerManager>();
        var blood = canvas.Find("PanelBlood").gameObject;
        var end = canvas.Find("PanelEnd").gameObject;
        hp.playerHP = 40;
        hp.timer_damage = 2;
        // HP 40 shows as 0.4 on the slider. The blood panel is shown at 1.5 s and hidden again by
        // 2.1 s.
        Play(1.5f);
        Assert.Equal(0.4f, canvas.Find("slider_hp").GetComponent<Slider>().value);
        Assert.True(blood.activeSelf);
        Play(0.6f);
        Assert.False(blood.activeSelf);
        Assert.False(end.activeSelf);

        hp.playerHP = 0;
        Play(0.05f);
        Assert.True(end.activeSelf);
        Play(4.8f);
        Assert.Same(player, GameObject.Find("Player"));
        // The end panel shows one frame after HP reaches 0. The Player is still the same object at
        // 4.9 s and a new one at 5.1 s, because the scene load rebuilds every object.
        Play(0.2f);
        Assert.NotSame(player, GameObject.Find("Player"));
    }

    [Fact]
    public void BloodFlashHidesItselfASecondAfterEachShowing()
    {
        var flash = new GameObject("Flash");
        flash.AddComponent<OnDamage>();
        // The flash is shown twice, to check that it hides itself again after each showing and not
        // only the first.
        for (int showing = 0; showing < 2; showing++)
        {
            flash.SetActive(true);
            Play(0.9f);
            Assert.True(flash.activeSelf);
            Play(0.2f);
            Assert.False(flash.activeSelf);
        }
    }

    [Fact]
    public void ShotFlashIsRemovedASecondAfterItAppears()
    {
        new GameObject("Flash").AddComponent<Dlt>();
        Play(0.9f);
        Assert.NotNull(GameObject.Find("Flash"));
        // After 1.1 s the flash has been destroyed, so Find returns null for it.
        Play(0.2f);
        Assert.Null(GameObject.Find("Flash"));
    }
}
