/*
 * Checks single rules of factions, health, the minion pool, targeting, attacks and throwing, often
 * by setting fields directly to reach branches that no job test takes. The constructor loads the
 * title, clicks into the level and runs one more frame so the level's scripts have started.
 */
using UnityEngine;
using Xunit;
using static JobTests;

// The rules that the jobs rest on, each on a path that no job's test takes.
public class RuleTests
{
    public RuleTests()
    {
        Title();
        Run("1, Mouse0", "1");
    }

    [Fact]
    public void ABlankFactionIsHostileEvenToAnotherBlankOne()
    {
        var faction = Get<Faction>("Hostile1");
        Assert.False(faction.IsEnemy("Villagers"));
        faction.factionName = "";
        // A blank name counts as an enemy even of another blank name, unlike two equal names.
        Assert.True(faction.IsEnemy(""));
    }

    [Fact]
    public void HealthClampsAtZeroAndMaxHealth()
    {
        var health = Get<Health>("Player");
        // 25 damage on 10 health stops at 0, and a heal of 40 stops at the maximum of 10.
        health.Damage(25, Find("Hostile1").transform);
        Assert.Equal(0, health.health);
        health.Heal(40);
        Assert.Equal(10, health.health);
    }

    [Fact]
    public void NoClosestMinionBeyondMaxCloseDistanceOrInFlight()
    {
        Run("25, Vertical=1", "60");
        var pool = Get<MinionPool>("Player");
        // Human1 is thrown a short way to the right; while in flight it stays in the pool but is
        // not offered as closest.
        Run("5, mouse=4 0, Throw Minion", "1", "5");
        Assert.False(Get<Rigidbody>("Human1").isKinematic);
        Assert.Contains(Get<Minion>("Human1"), pool.minions);
        Assert.Equal(Get<Minion>("Human2"), pool.GetClosestMinion());
        // A limit exactly equal to Human2's distance gives null, so only strictly closer minions
        // qualify.
        pool.maxCloseDistance = (At("Human2") - At("Player")).magnitude;
        Assert.Null(pool.GetClosestMinion());
        // Once it lands with no enemy near, it is in the pool once.
        Run("60");
        Assert.Equal(2, pool.minions.Count);
        Assert.Equal(2, pool.directChildren);
    }

    [Fact]
    public void ATargetWithNoFactionIsTakenAndDroppedOnceDead()
    {
        // The Targetable tag, a collider and health are enough for a hostile to take the post as a
        // target without a Faction.
        var post = new GameObject("Post") { tag = "Targetable" };
        post.transform.position = At("Hostile1") + Vector3.right * 2;
        post.AddComponent<BoxCollider>();
        var health = post.AddComponent<Health>();
        health.health = health.maxHealth = 1;
        Run("1");
        Assert.Equal(post.transform, Get<Targeting>("Hostile1").currentTarget);
        health.health = 0;
        Run("1");
        Assert.Null(Get<Targeting>("Hostile1").currentTarget);
    }

    [Fact]
    public void AnAttackTheTargetWalkedOutOfMisses()
    {
        // The loop walks the player in until the hostile's model starts an attack, for up to 200
        // frames.
        for (var i = 0; i < 200 && Get<Animator>("Hostile1Model").state != "Attack"; i++)
        {
            Run("1, Vertical=1");
        }
        // Walking back during the swing leaves health at 10.
        Run("20, Vertical=-1");
        Assert.Equal(10, Get<Health>("Player").health);
    }

    [Fact]
    public void AMinionBeyondTheTreesFreeSlotsFollowsNobody()
    {
        var pool = Get<MinionPool>("Player");
        // With one direct slot and none on Hostile1, Hostile2 has no place anywhere in the tree.
        pool.maxDirectChildren = 1;
        Get<Minion>("Hostile1").maxChildren = 0;
        pool.CaptureMinion(Get<Minion>("Hostile1"));
        pool.CaptureMinion(Get<Minion>("Hostile2"));
        Assert.Equal(pool.transform, Get<FollowTarget>("Hostile1").target);
        Assert.Null(Get<FollowTarget>("Hostile2").target);
        Assert.Null(Get<Minion>("Hostile2").parent);
    }

    [Fact]
    public void AThrowWithNoMinionCloseDoesNothing()
    {
        // Nothing has been captured yet, so no minion is close enough to throw.
        Run("5, Throw Minion", "1");
        Assert.False(Get<ThrowMinion>("Player").minionWasThrown);
        Assert.Null(Find("ThrowIndicator(Clone)"));
        Assert.Equal("Idle", Get<Animator>("Player").state);
    }
}
