// The host's part: builds scenes 0-2 in code, as the editor's scene files would hold them.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Level fills these before it makes any human; Human and Healthbar read them, so a Human call
    /// before Level has run hands on null prefabs.
    /// </summary>
    static Transform captureIndicatorPrefab;
    static Transform barBackgroundPrefab;
    static Transform barForegroundPrefab;
    static Transform barFriendlyForegroundPrefab;

    public static void Register()
    {
        // The array index is the scene number: Title is 0, Level 1, ClickToMove 2.
        SceneManager.builders = new Action[] { Title, Level, ClickToMove };
    }

    static void Title()
    {
        new GameObject("Title").AddComponent<StartGame>();
    }

    // Downed humans in a row ahead of the player, two hostile ones farther off.
    static void Level()
    {
        // Prefab keeps each source out of the scene's object list, so it is never listed, only
        // copied by Instantiate; each load of Level makes fresh ones.
        captureIndicatorPrefab = GameObject.Prefab("CaptureIndicator").transform;
        barBackgroundPrefab = GameObject.Prefab("HealthbarBackground").transform;
        barForegroundPrefab = GameObject.Prefab("HealthbarForeground").transform;
        barFriendlyForegroundPrefab = GameObject.Prefab("HealthbarFriendlyForeground").transform;
        // Instantiate copies localScale, so every bar made from these starts at (1, 0.2, 0.2).
        barBackgroundPrefab.localScale = barForegroundPrefab.localScale = barFriendlyForegroundPrefab.localScale = new Vector3(1, 0.2f, 0.2f);

        Ground();
        var player = new GameObject("Player") { tag = "Targetable" };
        player.AddComponent<Faction>().factionName = "Player";
        Health(player, 10, 10);
        // A box 2 high centred 1 up spans y 0 to 2, standing on the ground's top face at y 0.
        Box<CharacterController>(player, new Vector3(0, 1, 0), new Vector3(1, 2, 1));
        player.AddComponent<DirectPlayerMovement>().speed = 5;
        var animator = player.AddComponent<Animator>();
        animator.AddClip("Throw", 0.5f);
        var animate = player.AddComponent<AnimatePlayer>();
        animate.animator = animator;
        animate.minWalkingSpeed = 0.1f;
        animate.maxWalkingSpeed = 4;
        Healthbar(player);
        var pool = player.AddComponent<MinionPool>();
        pool.teamColor = new Color(0.2f, 0.4f, 1);
        pool.minionIndicatorPrefab = GameObject.Prefab("MinionIndicator").transform;
        var throwMinion = player.AddComponent<ThrowMinion>();
        throwMinion.throwDuration = 1;
        throwMinion.throwIndicatorPrefab = GameObject.Prefab("ThrowIndicator").transform;
        player.AddComponent<CallMinionsBack>().callBackRadius = 10;
        var death = player.AddComponent<PlayerDeath>();
        // Walking over a downed human captures it.
        Box<BoxCollider>(player, new Vector3(0, 1, 0), new Vector3(1.5f, 2, 1.5f)).isTrigger = true;

        var camera = MainCamera();
        camera.AddComponent<PlayerCamera>().target = player.transform;

        // The canvas starts inactive, which through activeInHierarchy also hides its two child
        // texts.
        var canvas = new GameObject("GameOver");
        death.gameOverCanvas = canvas.AddComponent<Canvas>();
        death.humansSaved = Child(canvas, "HumansSaved", Vector3.zero).AddComponent<Text>();
        death.humansDied = Child(canvas, "HumansDied", Vector3.zero).AddComponent<Text>();
        canvas.SetActive(false);

        // Health 0 leaves these five downed; Human1 to Human5 stand at z 2 to 6 along x 0.
        for (var i = 0; i < 5; i++)
        {
            Human("Human" + (i + 1), new Vector3(0, 0, 2 + i), 0);
        }
        // These two start at full health, 5 of 5, in the same Villagers faction as the downed
        // ones.
        Human("Hostile1", new Vector3(-1, 0, 14), 5);
        Human("Hostile2", new Vector3(1, 0, 14), 5);
    }

    static void ClickToMove()
    {
        Ground();
        MainCamera();
        var player = new GameObject("Player");
        // This scene's player has a nav agent but no collider, health or faction.
        player.AddComponent<NavMeshAgent>().speed = 4;
        player.AddComponent<NavigateToCursor>();
    }

    static void Ground()
    {
        // The ground box is 200 wide and its top face sits at y 0, the same plane the nav agents
        // walk on.
        var ground = new GameObject("Ground") { layer = LayerMask.NameToLayer("Ground") };
        Box<BoxCollider>(ground, new Vector3(0, -0.5f, 0), new Vector3(200, 1, 200));
    }

    // Above and behind the player, looking down.
    static GameObject MainCamera()
    {
        var camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.transform.position = new Vector3(0, 10, -6);
        camera.AddComponent<Camera>();
        camera.AddComponent<BackToTitle>();
        return camera;
    }

    /// <summary>
    /// Only Collider subtypes with a parameterless constructor fit, so the same helper makes
    /// trigger boxes and character controllers.
    /// </summary>
    static T Box<T>(GameObject gameObject, Vector3 center, Vector3 size) where T : Collider, new()
    {
        var box = gameObject.AddComponent<T>();
        box.center = center;
        box.size = size;
        return box;
    }

    static GameObject Child(GameObject parent, string name, Vector3 offset)
    {
        var child = new GameObject(name);
        // Position is set before parenting and SetParent keeps world position, so the offset
        // becomes the local offset: a collar on a human at (0, 0, 2) sits at (0, 1.6, 2).
        child.transform.position = parent.transform.position + offset;
        child.transform.SetParent(parent.transform);
        return child;
    }

    static void Health(GameObject gameObject, float health, float maxHealth)
    {
        var component = gameObject.AddComponent<Health>();
        component.health = health;
        component.maxHealth = maxHealth;
    }

    static void Healthbar(GameObject gameObject)
    {
        var bar = gameObject.AddComponent<Healthbar>();
        bar.bgPrefab = barBackgroundPrefab;
        bar.fgPrefab = barForegroundPrefab;
        bar.friendlyFgPrefab = barFriendlyForegroundPrefab;
    }

    // Every human, as one prefab would make it.
    public static GameObject Human(string name, Vector3 position, float health)
    {
        var human = new GameObject(name) { tag = "Targetable" };
        human.transform.position = position;
        human.AddComponent<Faction>().factionName = "Villagers";
        Health(human, health, 5);
        var tame = human.AddComponent<Animator>();
        // Once triggered, Tame plays for 1 second and then sends MinionCollaredEvent to the human
        // itself.
        tame.AddClip("Tame", 1, "MinionCollaredEvent");
        var model = Child(human, name + "Model", Vector3.zero);
        var modelAnimator = model.AddComponent<Animator>();
        // Attack plays on the model's animator, the one AnimateMinion gets, not on the human's.
        modelAnimator.AddClip("Attack", 0.6f);

        var minion = human.AddComponent<Minion>();
        minion.children = new List<Minion>();
        minion.collar = Child(human, name + "Collar", new Vector3(0, 1.6f, 0));
        // Its material starts white, as no colour has been set yet.
        minion.teamColorMesh = new[] { model.AddComponent<Renderer>() };
        var follow = human.AddComponent<FollowTarget>();
        follow.preferredDistance = 1.5f;
        follow.maxDistance = 2;
        follow.avoidalDistance = 1;
        human.AddComponent<Targeting>().targetingRadius = 6;
        var attack = human.AddComponent<AttackTarget>();
        attack.attackActivateDistance = 2.5f;
        attack.attackHitDistance = 3;
        attack.cooldown = 1;
        var animate = human.AddComponent<AnimateMinion>();
        animate.animator = modelAnimator;
        animate.minWalkingSpeed = 0.1f;
        var indicator = human.AddComponent<CaptureIndicator>();
        indicator.captureIndicatorPrefab = captureIndicatorPrefab;
        indicator.locator = Child(human, name + "Locator", new Vector3(0, 2.5f, 0)).transform;
        Healthbar(human);
        human.AddComponent<WakeUpMinion>();
        human.AddComponent<RecoverFromThrow>();
        human.AddComponent<NavMeshAgent>().speed = 3;
        // While kinematic, Rigidbody.Move zeroes the velocity, so the human does not fall.
        human.AddComponent<Rigidbody>().isKinematic = true;
        // The body box, 0.8 wide and 2 high, is narrower than the player's 1.5-wide capture
        // trigger.
        Box<BoxCollider>(human, new Vector3(0, 1, 0), new Vector3(0.8f, 2, 0.8f));
        return human;
    }
}
