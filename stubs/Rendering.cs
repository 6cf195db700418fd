// Stand-in for Unity, not Unity itself: what can be seen and heard of an object (renderer, material,
// projector, light, camera, GUI and UI text, particles, sound), kept as plain values for the host to
// show; the speakers are a device this machine lacks, so a played clip is printed.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material
    {
        public Color color = Color.white;
        public int renderQueue = 2000;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material = new Material();
        public Material sharedMaterial => material;
    }

    public class Projector : Behaviour
    {
        public Material material = new Material();
    }

    public class Light : Behaviour
    {
        public float intensity = 1;
    }

    public class ParticleSystem : Component
    {
        public float startSize = 1;
        public float startSpeed = 5;
    }

    // Rays go out over a fixed 800 x 600 screen.
    public class Camera : Behaviour
    {
        public float fieldOfView = 60;

        public Ray ScreenPointToRay(Vector3 position)
        {
            float tan = MathF.Tan(fieldOfView * MathF.PI / 360);
            return new Ray(transform.position, transform.rotation * new Vector3((position.x / 400 - 1) * tan * 4 / 3, (position.y / 300 - 1) * tan, 1));
        }
    }

    public class GUIStyleState
    {
        public Color textColor;
    }

    public class GUIStyle
    {
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }

    public static class GUI
    {
        public static readonly List<string> labels = new List<string>();

        public static void Label(Rect position, string text, GUIStyle style) => labels.Add(text);
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip) => Console.WriteLine($"{name} plays {clip.name}");
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }
}
