/*
 * Builds the town or old scene from plain objects, colliders and the game's scripts, after
 * emptying the engine and the host's click table. Town lays a 3×3 grid of linked waypoints walked
 * by two NPCs and a bomb-dropping terrorist under the CT's camera; old lays a top-down field with
 * a player moving between clickable stops, an old player with bombs and an explosion demo. Prefabs
 * are built inactive, so their scripts wake only in copies.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

// Builds the game's scenes in code from its own scripts, as Unity would load them from scene files.
// Art and sound are blank placeholders: plain coloured renderers and clips that have only a name.
public static class Scenes
{
    /// <summary>
    /// The engine is emptied even for an unknown name, which then leaves no scene.
    /// </summary>
    public static bool Load(string scene)
    {
        Engine.Clear();
        Host.clicks.Clear();
        if (scene == "town")
            Town();
        else if (scene == "old")
            Old();
        else
            return false;
        return true;
    }

    /// <summary>
    /// The parent is set before localPosition, so x, y and z are relative to it; with no parent
    /// they are world coordinates.
    /// </summary>
    static GameObject Make(string name, float x, float y, float z, Transform parent = null, string tag = "Untagged")
    {
        var o = new GameObject(name) { tag = tag };
        o.transform.parent = parent;
        o.transform.localPosition = new Vector3(x, y, z);
        return o;
    }

    static BoxCollider Box(GameObject o, float width, float height, float depth, bool trigger)
    {
        var box = o.AddComponent<BoxCollider>();
        box.size = new Vector3(width, height, depth);
        box.isTrigger = trigger;
        return box;
    }

    static Renderer Paint(GameObject o, Color color)
    {
        var renderer = o.AddComponent<Renderer>();
        renderer.material.color = color;
        return renderer;
    }

    // Prefabs are inactive templates that Instantiate copies.
    static GameObject Prefab(string name, string tag = "Untagged")
    {
        var o = Make(name, 0, 0, 0, null, tag);
        o.SetActive(false);
        return o;
    }

    // Someone who walks: tagged "Player", solid, steered by a NavMeshAgent, all in the same red.
    static GameObject Body(string name, float x, float z)
    {
        var o = Make(name, x, 0, z, null, "Player");
        Box(o, 1, 2, 1, false);
        o.AddComponent<NavMeshAgent>();
        Paint(o, Color.red);
        return o;
    }

    static Building Building(float x, float parkSize)
    {
        var building = Make("Building", x, 0, 0).AddComponent<Building>();
        // The park is a trigger child tagged Building Park, centred on the building, parkSize wide
        // and deep and 2 high.
        building.streetArea = Box(Make("Park", 0, 0, 0, building.transform, "Building Park"), parkSize, 2, parkSize, true);
        return building;
    }

    // A bomb whose radar is a "Radar" trigger wide enough to catch a walker near the bomb.
    static GameObject BombPrefab()
    {
        var radar = Prefab("Radar", "Radar");
        // 20 by 20 reaches 10 units out on each side of the radar's centre.
        Box(radar, 20, 4, 20, true);
        radar.AddComponent<Light>();
        radar.AddComponent<ExplosionsLightCurves>();
        Paint(radar, Color.white);
        radar.AddComponent<ExplosionsDeactivateRendererByTime>();
        radar.AddComponent<ExplosionsShaderQueue>();
        var bomb = Prefab("Bomb");
        // The radar is a separate prefab, not a child, so copying the bomb does not copy it.
        bomb.AddComponent<Bomb>().radarPrefab = radar;
        bomb.AddComponent<Rigidbody>();
        Paint(bomb, Color.black);
        return bomb;
    }

    static void Town()
    {
        var game = Make("Game", 0, 0, 0).AddComponent<Game>();
        game.score = game.gameObject.AddComponent<Text>();
        // The CT stands at (10, 1.7, -12); its camera is the only Camera in town, so click rays
        // and aim use it.
        var ct = Make("CT", 10, 1.7f, -12).AddComponent<CT>();
        ct.cam = Make("CTCamera", 0, 0, 0, ct.transform);
        var camera = ct.cam.AddComponent<Camera>();
        Make("FPS", 0, 0, 0).AddComponent<ExplosionsFPS>();

        var grid = new GameObject[3, 3];
        for (int i = 0; i < 3; i++)
            for (int j = 0; j < 3; j++)
            {
                grid[i, j] = Make($"Waypoint{i}{j}", 10 * i, 0, 10 * j, null, "Waypoint");
                Box(grid[i, j], 1, 2, 1, true);
                grid[i, j].AddComponent<WaypointInfo>();
            }
        foreach (var waypoint in grid)
        {
            var info = waypoint.GetComponent<WaypointInfo>();
            // Indices come back from the position: Waypoint21 at (20, 0, 10) gives i = 2, j = 1.
            int i = (int)waypoint.transform.position.x / 10, j = (int)waypoint.transform.position.z / 10;
            // North is +z and east is +x; only existing neighbours enter siblings, so a corner has
            // 2, an edge 3 and the centre 4.
            info.northSibling = j < 2 ? grid[i, j + 1] : null;
            info.southSibling = j > 0 ? grid[i, j - 1] : null;
            info.eastSibling = i < 2 ? grid[i + 1, j] : null;
            info.westSibling = i > 0 ? grid[i - 1, j] : null;
            info.siblings.AddRange(new[] { info.northSibling, info.southSibling, info.eastSibling, info.westSibling }.Where(s => s != null));
        }
        // The centre waypoint, at (10, 0, 10), is the one marked to wait at.
        grid[1, 1].GetComponent<WaypointInfo>().waitPoint = true;
        Building(20, 10);

        // Index 0 is the guilty icon in red, index 1 the innocent one in blue; Walker relies on
        // that order.
        var icons = new[] { ("GuiltyIcon", Color.red), ("InnocentIcon", Color.blue) }.Select(icon =>
        {
            var o = Prefab(icon.Item1);
            Paint(o, icon.Item2);
            // The icon's collider is wider than its suspect; the "Suspect" layer lets the CT's ray through it.
            Box(o, 2, 2, 2, false);
            o.layer = LayerMask.NameToLayer("Suspect");
            o.AddComponent<CameraFacingBillboard>().m_Camera = camera;
            return o;
        }).ToArray();
        var voices = new[] { "guilty", "innocent" }.Select(kind =>
        {
            var list = Make($"{kind}Voices", 0, 0, 0).AddComponent<AudioList>();
            list.audioList = new[] { new AudioClip { name = kind + " 1" }, new AudioClip { name = kind + " 2" } };
            return list;
        }).ToArray();

        Suspect Walker(string name, float x, float z, out Transform model)
        {
            var suspect = Body(name, x, z).AddComponent<Suspect>();
            (suspect.guiltyPrefab, suspect.innocentPrefab, suspect.game) = (icons[0], icons[1], game);
            (suspect.guiltyAudio, suspect.innocentAudio) = (voices[0], voices[1]);
            model = Make(name + "Model", 0, 0, 0, suspect.transform).transform;
            return suspect;
        }

        // NPC1 starts on Waypoint02 at (0, 0, 20) heading to Waypoint12; NPC2 starts on Waypoint20
        // at (20, 0, 0) heading to Waypoint21.
        foreach (var (name, actual, next) in new[] { ("NPC1", grid[0, 2], grid[1, 2]), ("NPC2", grid[2, 0], grid[2, 1]) })
        {
            var npc = Walker(name, actual.transform.position.x, actual.transform.position.z, out var model).gameObject.AddComponent<NPC>();
            (npc.model, npc.actualWaypoint, npc.nextWaypoint) = (model, actual, next);
        }

        // The terrorist starts at (2, 0, 0), between Waypoint00 and Waypoint10, which it is given
        // as its current and next waypoints.
        var suspect = Walker("Terrorist", 2, 0, out var terroristModel);
        suspect.guiltyFactor = 1;
        var terrorist = suspect.gameObject.AddComponent<Terrorist>();
        (terrorist.model, terrorist.actualWaypoint, terrorist.nextWaypoint) = (terroristModel, grid[0, 0], grid[1, 0]);
        // It gets a bomb prefab of its own plus a Player using its body's red renderer.
        terrorist.gameObject.AddComponent<DropBomb>().prefabBomb = BombPrefab();
        terrorist.gameObject.AddComponent<Player>().render = terrorist.GetComponent<Renderer>();
    }

    static void Old()
    {
        Box(Make("Ground", 0, -0.5f, 0), 40, 1, 40, false);
        var camera = Make("TopCamera", 0, 30, 0).AddComponent<Camera>();
        // Turned 90° about x, forward (0, 0, 1) becomes (0, -1, 0), so the camera looks straight
        // down from height 30.
        camera.transform.rotation = Quaternion.Euler(90, 0, 0);
        var wall = Make("Wall", 0, 1, 4);
        Box(wall, 4, 2, 1, false);
        Paint(wall, Color.white);

        var oldPlayer = Body("OldPlayer", 0, 0).AddComponent<OldPlayer>();
        (oldPlayer.render, oldPlayer.camera1, oldPlayer.prefabBomb) = (oldPlayer.GetComponent<Renderer>(), camera, BombPrefab());

        var player = Body("Player", -10, -15).AddComponent<Player>();
        (player.render, player.waypoints) = (player.GetComponent<Renderer>(), new List<GameObject>());
        for (int k = 0; k < 3; k++)
        {
            // Stops lie at x = -10 and z = -10, 0 and 10; each marker is a blue trigger cube at
            // its stop's origin.
            var stop = Make($"Stop{k}", -10, 0, -10 + 10 * k);
            var marker = Make($"Marker{k}", 0, 0, 0, stop.transform);
            Box(marker, 1, 1, 1, true);
            Paint(marker, Color.blue);
            marker.AddComponent<Pointer>();
            // marker is declared inside the loop, so each handler moves the player to its own
            // marker.
            Host.clicks[marker] = () => player.moveFunction(marker);
            player.waypoints.Add(stop);
        }
        // Stop0 is the current waypoint although the body stands at (-10, 0, -15), 5 units short
        // of it.
        player.actualWaypoint = player.waypoints[0];
        Building(10, 6).bombDropPos = new Vector3(0, 0, 2);

        // The demo's parts are children of an object at (0, 0, -10): a light 2 above it, a flash,
        // a projector decal and particles with a Sparks child.
        var demo = Make("ExplosionDemo", 0, 0, -10).AddComponent<ExplosionDemoReactivator>().transform;
        var light = Make("ExplosionLight", 0, 2, 0, demo);
        light.AddComponent<Light>();
        light.AddComponent<ExplosionsLightCurves>();
        var flash = Make("ExplosionFlash", 0, 0, 0, demo);
        Paint(flash, Color.white);
        flash.AddComponent<ExplosionsDeactivateRendererByTime>();
        var decal = Make("ExplosionDecal", 0, 0, 0, demo);
        decal.AddComponent<Projector>();
        decal.AddComponent<ExplosionsShaderQueue>();
        var particles = Make("ExplosionParticles", 0, 0, 0, demo);
        particles.AddComponent<ParticleSystem>();
        Make("Sparks", 0, 0, 0, particles.transform).AddComponent<ParticleSystem>();
        particles.AddComponent<ExplosionsParticleSystemScaler>();
    }
}
