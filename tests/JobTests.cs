/*
 * Runs whole game jobs end to end. Each test starts from a fresh title scene, feeds input lines to
 * Runner.Run, and then checks objects that it looks up by name among the active ones. A line of
 * "1" is one frame with nothing held, as the Title comment shows. Longer lines add held keys or
 * axes, or a mouse position, after the frame count, as in "10, Horizontal=1, Vertical=1". The
 * scene lives in SceneManager's static lists, so the assembly attribute below turns off parallel
 * tests, which would share and corrupt one scene. RuleTests reuses Title, Run and the finders
 * through a static import.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each job of the game, started from the title and driven with typed lines as the example runs it.
public class JobTests
{
    /// <summary>
    /// xUnit builds a new instance for every test, so each test begins from its own freshly loaded
    /// title.
    /// </summary>
    public JobTests()
    {
        Title();
    }

    // The title, after a frame with nothing held.
    internal static void Title()
    {
        // Registration comes before LoadScene, which, called outside a frame, runs the builder for
        // index 0 at once.
        Scenes.Register();
        SceneManager.LoadScene(0);
        // The empty frame lets Start run on the new title scripts before any test input arrives.
        Runner.Run("1");
    }

    internal static void Run(params string[] lines)
    {
        foreach (var line in lines)
        {
            Runner.Run(line);
        }
    }

    /// <summary>
    /// Gives null when no active object has the name; Get and At then throw NullReferenceException
    /// rather than failing an assertion.
    /// </summary>
    internal static GameObject Find(string name) => SceneManager.ActiveObjects().FirstOrDefault(o => o.name == name);
    internal static T Get<T>(string name) where T : Component => Find(name).GetComponent<T>();
    internal static Vector3 At(string name) => Find(name).transform.position;

    // The level with all five downed humans captured and awake.
    internal static void CaptureAll()
    {
        // The 130 forward frames walk over all five downed humans, and the 60 idle frames let the
        // last taming finish.
        Run("1, Mouse0", "130, Vertical=1", "60");
    }

    [Fact]
    public void TitleClickLoadsTheLevelAndPLoadsScene2()
    {
        Run("1, Mouse0");
        Assert.Equal(1, SceneManager.sceneIndex);
        // The call is outside a frame, so the title is rebuilt before the next line runs.
        SceneManager.LoadScene(0);
        Run("1, p");
        Assert.Equal(2, SceneManager.sceneIndex);
    }

    [Fact]
    public void EscapeGoesBackToTitleFromBothScenes()
    {
        Run("1, Mouse0", "1, Escape");
        Assert.NotNull(Find("Title"));
        Run("1, p", "1, Escape");
        Assert.Equal(0, SceneManager.sceneIndex);
    }

    [Fact]
    public void WalkingDiagonallyIsNoFasterAndTurnsThePlayer()
    {
        Run("1, Mouse0", "10, Horizontal=1, Vertical=1");
        // With both axes at 1, a distance of 1 after 10 frames shows the diagonal input is
        // normalised, and 45 degrees is the heading of equal x and z.
        Assert.Equal(1, At("Player").magnitude, 3);
        Assert.Equal(45, Find("Player").transform.rotation.eulerAngles.y, 1);
        Assert.True(Get<Animator>("Player").GetBool("Move"));
        Run("1");
        Assert.False(Get<Animator>("Player").GetBool("Move"));
    }

    [Fact]
    public void ClickSendsTheAgentAndAMissKeepsTheDestination()
    {
        Run("1, p", "1, mouse=2 6, Mouse0", "1, mouse=500 0, Mouse0", "60");
        // The vectors are compared as strings, so positions that match to the printed precision
        // pass.
        Assert.Equal(new Vector3(2, 0, 0).ToString(), At("Player").ToString());
    }

    [Fact]
    public void CameraFollowsPastTheDeadZone()
    {
        Run("1, Mouse0", "25, Vertical=1");
        // After 25 frames forward, the camera sits at its fixed height and offset behind the
        // player.
        Assert.Equal(new Vector3(0, 10, -4.5f).ToString(), At("Main Camera").ToString());
        // Five frames sideways stay inside the dead zone, so the camera's x does not move.
        Run("5, Horizontal=1");
        Assert.Equal(0, At("Main Camera").x, 3);
    }

    [Fact]
    public void HostilesAttackThePlayerInRange()
    {
        // Ninety frames forward bring the player to the hostiles; the 100 idle frames let their
        // attacks land.
        Run("1, Mouse0", "90, Vertical=1", "100");
        Assert.Equal(Find("Player").transform, Get<Targeting>("Hostile1").currentTarget);
        // The player started at 10, so 4 points of damage were taken.
        Assert.Equal(6, Get<Health>("Player").health);
    }

    [Fact]
    public void HealthbarShowsOnlyWhileHurtAndAlive()
    {
        Run("1, Mouse0");
        Assert.Null(Find("HealthbarBackground(Clone)"));
        Run("90, Vertical=1", "100");
        // The foreground width equals current health (6) and the background width equals the
        // maximum (10).
        Assert.Equal(6, Find("HealthbarFriendlyForeground(Clone)").transform.localScale.x, 3);
        Assert.Equal(10, Find("HealthbarBackground(Clone)").transform.localScale.x, 3);
    }

    [Fact]
    public void WalkingOverADownedHumanTamesAndCollarsIt()
    {
        Run("1, Mouse0", "1");
        // Each of the five downed humans gets one indicator, placed at its locator.
        Assert.Equal(5, SceneManager.ActiveObjects().Count(o => o.name == "CaptureIndicator(Clone)"));
        Assert.Equal(At("Human1Locator"), At("CaptureIndicator(Clone)"));
        Run("25, Vertical=1");
        Assert.Equal("Tame", Get<Animator>("Human1").state);
        Run("60");
        var pool = Get<MinionPool>("Player");
        var human = Get<Minion>("Human1");
        Assert.Contains(human, pool.minions);
        Assert.Equal(5, Get<Health>("Human1").health);
        Assert.True(human.collar.activeSelf);
        Assert.Equal(pool.teamColor.ToString(), human.teamColorMesh[0].materials[0].GetColor("_Color").ToString());
        Assert.Equal("Player", Get<Faction>("Human1").factionName);
        Assert.Equal(pool.transform, Get<FollowTarget>("Human1").target);
        // Two of the five indicators are gone once those humans are collared.
        Assert.Equal(3, SceneManager.ActiveObjects().Count(o => o.name == "CaptureIndicator(Clone)"));
    }

    [Fact]
    public void LaterMinionsFollowTheFirstMinionWithAFreeSlot()
    {
        CaptureAll();
        var player = Find("Player").transform;
        // The player holds three direct followers; the fourth and fifth attach to Human1, which
        // therefore has room for at least two children.
        Assert.All(new[] { "Human1", "Human2", "Human3" }, n => Assert.Equal(player, Get<FollowTarget>(n).target));
        Assert.Equal(Find("Human1").transform, Get<FollowTarget>("Human4").target);
        Assert.Equal(Find("Human1").transform, Get<FollowTarget>("Human5").target);
    }

    [Fact]
    public void MarkerStandsAboveTheClosestMinion()
    {
        Run("1, Mouse0", "25, Vertical=1", "60");
        Assert.Equal((At("Human1") + Vector3.up * 2).ToString(), At("MinionIndicator(Clone)").ToString());
    }

    [Fact]
    public void ThrowLandsTheClosestMinionAtTheMouseAndItHunts()
    {
        CaptureAll();
        // Holding the throw shows an indicator at the mouse; mouse y 12 lands 12 units ahead of
        // the camera on z.
        Run("5, mouse=0 12, Throw Minion");
        var indicator = Find("ThrowIndicator(Clone)").transform;
        Assert.Equal(1.5f, indicator.localScale.x);
        Assert.Equal(At("Main Camera").z + 12, indicator.position.z, 3);
        // The closest minion is taken before release, because the thrown one stops counting as
        // closest.
        var minion = Get<MinionPool>("Player").GetClosestMinion();
        Run("1", "1");
        Assert.Equal("Throw", Get<Animator>("Player").state);
        Assert.False(minion.GetComponent<Rigidbody>().isKinematic);
        // The loop waits up to 100 frames for the body to turn kinematic again, which marks the
        // landing.
        for (var i = 0; i < 100 && !minion.GetComponent<Rigidbody>().isKinematic; i++)
        {
            Run("1");
        }
        Assert.True((minion.transform.position - indicator.position).magnitude < 0.5f);
        // One more frame after landing lets the minion pick the nearest hostile.
        Run("1");
        Assert.Equal(Find("Hostile1").transform, minion.GetComponent<Targeting>().currentTarget);
    }

    [Fact]
    public void CallBackRecapturesAThrownMinionAndRebuildsTheTree()
    {
        CaptureAll();
        // The frames after the throw cover its release, its landing and hunting, and then the call
        // back.
        Run("5, mouse=0 12, Throw Minion", "1", "60", "1, Call Back");
        var pool = Get<MinionPool>("Player");
        Assert.Equal(5, pool.minions.Count);
        Assert.Contains(Get<Minion>("Human1"), pool.minions);
        // The rebuilt tree again gives the pool three direct followers, and the rest follow the
        // first minion.
        Assert.Equal(3, pool.minions.Count(m => m.GetComponent<FollowTarget>().target == pool.transform));
        Assert.All(pool.minions.Skip(3), m => Assert.Equal(pool.minions[0].transform, m.GetComponent<FollowTarget>().target));
    }

    [Fact]
    public void AMinionAtZeroHealthIsCountedReleasedAndLaidDown()
    {
        CaptureAll();
        // Walking into the hostiles and waiting 600 frames lets some minions die.
        Run("125, Vertical=1", "600");
        var pool = Get<MinionPool>("Player");
        var dead = SceneManager.ActiveObjects().Select(o => o.GetComponent<Minion>()).Where(m => m && m.dead).ToList();
        Assert.Equal(dead.Count, pool.minionsDead);
        Assert.NotEmpty(dead);
        Assert.All(dead, m => Assert.DoesNotContain(m, pool.minions));
        Assert.All(dead, m => Assert.Equal(0.2f, m.transform.position.y, 3));
        // No survivor is left following a dead minion.
        Assert.All(pool.minions, m => Assert.DoesNotContain(m.GetComponent<FollowTarget>().target.GetComponent<Minion>(), dead));

        // A thrown minion that dies among the hostiles had already freed its slot.
        Title();
        CaptureAll();
        // The throw sends Human3 among the hostiles, where it dies during the 460 frames.
        Run("5, mouse=0 12, Throw Minion", "1", "460");
        pool = Get<MinionPool>("Player");
        Assert.True(Get<Minion>("Human3").dead);
        // The direct slot count must match the parentless minions, so a death does not free the
        // slot twice.
        Assert.Equal(pool.minions.Count(m => !m.parent), pool.directChildren);
    }

    [Fact]
    public void DeathShowsTheGameOverCountsAndAClickGoesToTitle()
    {
        CaptureAll();
        Run("125, Vertical=1", "250");
        Assert.Equal(0, Get<Health>("Player").health);
        Assert.Equal("5 Humans", Get<UnityEngine.UI.Text>("HumansSaved").text);
        // The counts read 5 saved and 0 perished, though the player is dead.
        Assert.Equal("(sadly 0 humans perished in the effort)", Get<UnityEngine.UI.Text>("HumansDied").text);
        Assert.False(Get<DirectPlayerMovement>("Player").enabled);
        Assert.Equal(0.2f, At("Player").y, 3);
        Run("1, Mouse0");
        Assert.Equal(0, SceneManager.sceneIndex);
    }

    [Fact]
    public void MinionWalksOnlyWhileFollowingAPath()
    {
        Run("1, Mouse0", "25, Vertical=1");
        // While being tamed, the model does not walk.
        Assert.False(Get<Animator>("Human1Model").GetBool("Move"));
        Run("60", "20, Vertical=1");
        Assert.True(Get<Animator>("Human1Model").GetBool("Move"));
        // After 100 idle frames the path is done, and the walk flag clears.
        Run("100");
        Assert.False(Get<Animator>("Human1Model").GetBool("Move"));
    }
}
