/*
 * Turns each typed command into what Unity, the headset or the Inspector would do (a click, a
 * camera aim, a field edit, pressed keys or buttons) and then runs frames of Step seconds. Pressed
 * input lasts a single frame, because Engine.Frame clears it at its end, and look prints every
 * active object instead of pressing anything.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using TypeDescriptor = System.ComponentModel.TypeDescriptor;

// Does what the engine, the headset and the Inspector do for a typed command, then runs its frames.
public static class Host
{
    /// <summary>
    /// Seconds per frame; wait converts seconds to frames with it, so wait 1 runs 50 frames.
    /// </summary>
    public const float Step = 0.02f;

    // The click events that the scene wires, as Unity's event system calls them.
    public static readonly Dictionary<GameObject, Action> clicks = new Dictionary<GameObject, Action>();

    public static void Command(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        int frames = 1;
        switch (words.FirstOrDefault())
        {
            // A blank line splits into no words, so it runs no frame.
            case null:
                return;
            // A click whose guard fails, such as click 5, falls to default, where click is no key
            // name, so it is not understood.
            case "click" when words.Length == 3 && float.TryParse(words[1], out var x) && float.TryParse(words[2], out var y):
                Input.mousePosition = new Vector3(x, y, 0);
                Input.mouseButton = true;
                // Rays come from the first active camera.
                var ray = Object.FindObjectsOfType<Camera>()[0].ScreenPointToRay(Input.mousePosition);
                // Copied with ToList so a handler may change clicks while they run; hits count
                // within 1000 units.
                foreach (var click in clicks.Where(c => c.Key && c.Key.GetComponent<Collider>().Raycast(ray, out _, 1000)).ToList())
                    click.Value();
                break;
            case "aim" when words.Length == 2 && GameObject.Find(words[1]) is GameObject target && Object.FindObjectsOfType<CT>().FirstOrDefault() is CT ct:
                ct.cam.transform.LookAt(target.transform.position, Vector3.up);
                break;
            // Needs an active object name, its component's type name, a public field and a value
            // that field's converter accepts; any mismatch falls to default and is not understood.
            case "set" when words.Length == 5
                && Object.FindObjectsOfType<Component>().FirstOrDefault(c => c.name == words[1] && c.GetType().Name == words[2]) is Component component
                && component.GetType().GetField(words[3]) is FieldInfo field
                && TypeDescriptor.GetConverter(field.FieldType) is var converter && converter.IsValid(words[4]):
                field.SetValue(component, converter.ConvertFromInvariantString(words[4]));
                break;
            case "wait" when words.Length == 2 && float.TryParse(words[1], out var seconds):
                // 0.01 seconds gives 0.5, which rounds to 0 and is raised to one frame.
                frames = Math.Max(1, (int)Math.Round(seconds / Step));
                break;
            case "look":
                // One frame runs first so Look shows the state after it; the return then skips the
                // frame loop.
                Engine.Frame(Step);
                Look();
                return;
            default:
                // Every word must name a KeyCode or an OVRInput.Button exactly, case included; one
                // bad word presses nothing and runs no frame.
                if (words.Any(w => !Enum.IsDefined(typeof(KeyCode), w) && !Enum.IsDefined(typeof(OVRInput.Button), w)))
                {
                    Console.WriteLine($"not understood: {line}");
                    return;
                }
                foreach (var word in words)
                    if (Enum.TryParse(word, out KeyCode key))
                        Input.keys.Add(key);
                    else
                        OVRInput.held.Add(Enum.Parse<OVRInput.Button>(word));
                break;
        }
        for (int i = 0; i < frames && !Engine.quit; i++)
            Engine.Frame(Step);
    }

    static void Look()
    {
        foreach (var o in Object.FindObjectsOfType<Transform>())
        {
            var seen = $"{o.name} {o.position}";
            if (o.GetComponent<Renderer>() is Renderer renderer)
                seen += $" colour {renderer.material.color} {(renderer.enabled ? "shown" : "hidden")} queue {renderer.sharedMaterial.renderQueue}";
            if (o.GetComponent<Projector>() is Projector projector)
                seen += $" projector queue {projector.material.renderQueue}";
            if (o.GetComponent<Light>() is Light light)
                seen += $" light {light.intensity:F2}";
            if (o.GetComponent<ParticleSystem>() is ParticleSystem particles)
                seen += $" particles size {particles.startSize} speed {particles.startSpeed}";
            if (o.GetComponent<Text>() is Text text)
                seen += $" text \"{text.text}\"";
            Console.WriteLine(seen);
        }
        // Holds the labels drawn by the last frame's OnGUI.
        foreach (var label in GUI.labels)
            Console.WriteLine($"label \"{label}\"");
    }
}
