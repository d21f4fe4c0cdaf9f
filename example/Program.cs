// The start: loads the title, then runs each typed line's frames and prints what the screen shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        // Register must run first: it fills SceneManager.builders, and LoadScene(0) builds the
        // title from the first of them.
        Scenes.Register();
        SceneManager.LoadScene(0);
        Console.Write(Runner.Screen());
        string line;
        // ReadLine gives null at the end of input, which ends the loop.
        while ((line = Console.ReadLine()) != null)
        {
            Console.Write(Runner.Run(line));
        }
    }
}

public static class Runner
{
    /// <summary>
    /// Invariant culture reads "0.5" the same under any locale; NumberStyles.Float also takes
    /// surrounding spaces, a sign and an exponent.
    /// </summary>
    static bool TryNumber(string text, out float value) => float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value);

    // "frames, held, held, ...": an axis as Name=value, the pointer as mouse=x y, else a button, key or
    // mouse button held during those frames.
    public static string Run(string line)
    {
        // An empty line gives one empty part, which fails the frame count below.
        var parts = line.Split(',').Select(p => p.Trim()).ToArray();
        var names = new List<string>();
        var axes = new Dictionary<string, float>();
        // The pointer stays where the last line left it unless this line gives mouse=.
        var mouse = Input.mousePosition;
        if (!int.TryParse(parts[0], out var frames) || frames < 0)
        {
            return "cannot read: " + line + "\n";
        }
        foreach (var part in parts.Skip(1).Where(p => p != ""))
        {
            var pair = part.Split('=');
            var point = pair.Length == 2 ? pair[1].Split(' ', StringSplitOptions.RemoveEmptyEntries) : new string[0];
            if (pair.Length == 1)
            {
                names.Add(part);
            }
            else if (pair[0] == "mouse" && point.Length == 2 && TryNumber(point[0], out var x) && TryNumber(point[1], out var y))
            {
                mouse = new Vector3(x, y, 0);
            }
            else if (pair[0] == "mouse" || pair.Length > 2 || !TryNumber(pair[1], out var value))
            {
                return "cannot read: " + line + "\n";
            }
            else
            {
                // The name is trimmed, so "Horizontal = 0.5" sets Horizontal to 0.5; a name given
                // twice keeps its last value.
                axes[pair[0].Trim()] = value;
            }
        }
        // The pointer is set even when frames is 0, though held names and axes then never reach
        // Input.
        Input.mousePosition = mouse;
        for (var i = 0; i < frames; i++)
        {
            // Hold moves the last frame's names to heldBefore, so a name held for 10 frames reads
            // as pressed only in the first.
            Input.Hold(names, axes);
            SceneManager.Frame();
        }
        return Screen();
    }

    // The time and scene, then a line for every active object.
    public static string Screen()
    {
        var text = new StringBuilder(FormattableString.Invariant($"t={Time.time:F2} scene {SceneManager.sceneIndex}\n"));
        foreach (var o in SceneManager.ActiveObjects())
        {
            var line = new StringBuilder();
            // Each ancestor adds two spaces, so a grandchild is indented four; the loop stops at a
            // root, whose parent reads as false.
            for (var parent = o.transform.parent; parent; parent = parent.parent)
            {
                line.Append("  ");
            }
            line.Append(o.name + " " + o.transform.position);
            var angles = o.transform.rotation.eulerAngles;
            // A rotation shows only when its angles are not all near zero; angles run 0 to 360, so
            // a turn of -90 degrees prints as 270.
            if (angles.sqrMagnitude > 1e-4f)
            {
                line.Append(" turned " + angles);
            }
            var scale = o.transform.localScale;
            if (scale.x != 1 || scale.y != 1 || scale.z != 1)
            {
                line.Append(" scale " + scale);
            }
            if (o.GetComponent<Health>() is Health health)
            {
                line.Append(FormattableString.Invariant($" hp {health.health}/{health.maxHealth}"));
            }
            if (o.GetComponent<Minion>() is Minion minion && minion.owner)
            {
                line.Append(" owner " + minion.owner.gameObject.name);
            }
            if (o.GetComponent<FollowTarget>() is FollowTarget follow && follow.enabled && follow.target)
            {
                line.Append(" follows " + follow.target.gameObject.name);
            }
            if (o.GetComponent<Targeting>() is Targeting targeting && targeting.currentTarget)
            {
                line.Append(" targets " + targeting.currentTarget.gameObject.name);
            }
            if (o.GetComponent<NavMeshAgent>() is NavMeshAgent agent && agent.hasPath)
            {
                line.Append(" to " + agent.destination);
            }
            if (o.GetComponent<MinionPool>() is MinionPool pool)
            {
                line.Append($" pool {pool.minions.Count}/{pool.minionsCaptured}/{pool.minionsDead}");
            }
            if (o.GetComponent<Animator>() is Animator animator)
            {
                line.Append($" Move={animator.GetBool("Move")} {animator.state}");
            }
            if (o.GetComponent<Renderer>() is Renderer renderer)
            {
                // A material whose colour was never set reads as white.
                line.Append(" colour " + renderer.materials[0].GetColor("_Color"));
            }
            if (o.GetComponent<Text>() is Text label && label.enabled)
            {
                line.Append(" \"" + label.text + "\"");
            }
            text.Append(line).Append('\n');
        }
        return text.ToString();
    }
}
