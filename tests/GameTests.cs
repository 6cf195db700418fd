/*
 * Plays the game's scenes through typed commands and checks one rule of the game per fact. Load
 * seeds Random with 3, loads a scene and runs one frame of Host.Step, so tests that start from it
 * see the same random rolls each run. Tests that call Scenes.Load themselves change values before
 * that first frame. Type sends each command to Host.Command while Console output goes to a fresh
 * StringWriter, and returns that text so printed lines can be asserted. The Console writer, the
 * static GUI label list and the loaded scene are shared by every test, which is why the assembly
 * turns off parallel test runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using Xunit;
using Direction = Terrorist.Direction;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each job of the game, played through the example's scenes and commands.
public class GameTests
{
    static void Load(string scene)
    {
        // Seeding before the scene loads fixes the rolls that follow, so a test relying on one
        // outcome gets it every run.
        Random.InitState(3);
        Scenes.Load(scene);
        Engine.Frame(Host.Step);
    }

    // Types the commands as a user would and returns what was printed.
    static string Type(params string[] commands)
    {
        var printed = new StringWriter();
        // The writer is replaced on each call and never restored, so the returned text holds only
        // what these commands printed.
        Console.SetOut(printed);
        foreach (var command in commands)
            Host.Command(command);
        return printed.ToString();
    }

    static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();

    /// <summary>
    /// Vectors count as equal when they are less than 0.05 apart.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual) => Assert.True((expected - actual).magnitude < 0.05f, $"{actual} is not {expected}");

    [Fact]
    public void GameRules_InnocentKillsAddTerrorUntilTheTerroristsWin_AndTheTerroristsKillLetsTheCTWin()
    {
        Load("town");
        var game = Find<Game>("Game");
        // One innocent kill shows 100, ten in all switch the text to the terrorists' win, and a
        // kill of the terrorist after that still turns it into the counter-terrorists' win.
        game.KilledSuspect(false);
        Assert.Equal("100", game.score.text);
        for (int i = 0; i < 9; i++)
            game.KilledSuspect(false);
        Assert.Equal("Terrorist Wins", game.score.text);
        game.KilledSuspect(true);
        Assert.Equal("Counter-Terrorist Wins", game.score.text);
    }

    [Fact]
    public void SuspectsRollGuiltAgainstGuiltyFactorAndTakeAClipOfThatList()
    {
        // Load's first frame is skipped here, so both factors are set before any frame runs; with
        // factors 1 and 0 the test expects NPC1 guilty and NPC2 innocent whatever the roll.
        Scenes.Load("town");
        Find<Suspect>("NPC1").guiltyFactor = 1;
        Find<Suspect>("NPC2").guiltyFactor = 0;
        Type("look");
        var guilty = Find<Suspect>("NPC1");
        var innocent = Find<Suspect>("NPC2");
        Assert.True(guilty.guilty);
        Assert.Contains(guilty.audioPlay, guilty.guiltyAudio.audioList);
        Assert.False(innocent.guilty);
        Assert.Contains(innocent.audioPlay, innocent.innocentAudio.audioList);
    }

    [Fact]
    public void TheHeadsetButtonMarksTheAimedSuspectWithAnIconFacingTheCamera_AndPlaysItsClip()
    {
        Load("town");
        var printed = Type("set NPC2 Suspect guiltyFactor 0", "aim NPC2", "DpadUp", "look");
        var suspect = Find<Suspect>("NPC2");
        var icon = suspect.GetComponentsInChildren<CameraFacingBillboard>().Single();
        Assert.True(suspect.wasMarked);
        // The expected icon follows suspect.guilty as it turned out, not the factor set by command
        // after the first frame.
        Assert.Equal(suspect.guilty ? "GuiltyIcon(Clone)" : "InnocentIcon(Clone)", icon.name);
        Assert.Contains($"CT plays {suspect.audioPlay.name}", printed);
        // The billboard must look the same way as its camera, within 0.05.
        Near(icon.m_Camera.transform.forward, icon.transform.forward);
    }

    [Fact]
    public void ASecondHitRemovesTheSuspectAndReportsItToTheGame()
    {
        // Seeded as Load would be, since NPC1 keeps the scene's guiltyFactor and the final
        // counter-terrorist win depends on its seeded roll.
        Random.InitState(3);
        Scenes.Load("town");
        Find<Suspect>("NPC2").guiltyFactor = 0;
        // Two W presses on the aimed suspect remove it; an innocent kill adds 100.
        Type("aim NPC2", "W", "W");
        Assert.Null(GameObject.Find("NPC2"));
        Assert.Equal("100", Find<Game>("Game").score.text);
        Type("aim NPC1", "W", "W");
        Assert.Equal("Counter-Terrorist Wins", Find<Game>("Game").score.text);
    }

    [Fact]
    public void RRecentersTheHeadsetAndEscapeQuits()
    {
        Load("town");
        // Only the recenter line is printed, since Type returns the text of this call alone.
        Assert.Equal("headset recentered", Type("R").Trim());
        Type("Escape");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void PeopleWalkOnPausingOneToFiveSecondsAtWaitPointsFacingTheirWalk()
    {
        Load("town");
        var npc = Find<NPC>("NPC1");
        var pauses = new List<float>();
        float still = 0;
        // Each look is counted as one frame of Host.Step: still frames add to still, and the first
        // moving frame after them records the pause, which must have been spent at Waypoint11.
        for (int frame = 0; frame < 2000; frame++)
        {
            var before = npc.transform.position;
            Type("look");
            if ((npc.transform.position - before).magnitude > 0)
            {
                if (still > 0)
                {
                    pauses.Add(still);
                    Near(GameObject.Find("Waypoint11").transform.position, before);
                }
                still = 0;
                // For unit vectors a difference under 1.2 means the model faces within about 74
                // degrees of the agent's velocity, since 2 sin(37°) is about 1.2.
                Assert.True((npc.model.forward - npc.GetComponent<NavMeshAgent>().velocity.normalized).magnitude < 1.2f);
            }
            else
                still += Host.Step;
        }
        Assert.NotEmpty(pauses);
        // The 0.05 above five seconds allows for pauses measured in whole frames.
        Assert.All(pauses, pause => Assert.InRange(pause, 1, 5.05f));
    }

    [Fact]
    public void TheNextWaypointIsNeverStraightBackNorASecondWaitPointInARow_UnlessAtADeadEnd()
    {
        Load("town");
        var npc = Find<NPC>("NPC1");
        // With Waypoint12 a wait point, the walk from Waypoint01 to Waypoint11 may go on only to
        // Waypoint10 or Waypoint21; twenty tries cover the random choice.
        Find<WaypointInfo>("Waypoint12").waitPoint = true;
        for (int i = 0; i < 20; i++)
        {
            (npc.actualWaypoint, npc.nextWaypoint) = (GameObject.Find("Waypoint01"), GameObject.Find("Waypoint11"));
            npc.moveFunction();
            Assert.Contains(npc.nextWaypoint.name, new[] { "Waypoint10", "Waypoint21" });
        }
        // At a dead end the NPC turns back.
        Find<WaypointInfo>("Waypoint11").siblings.RemoveAll(s => s.name != "Waypoint01");
        (npc.actualWaypoint, npc.nextWaypoint) = (GameObject.Find("Waypoint01"), GameObject.Find("Waypoint11"));
        npc.moveFunction();
        Assert.Equal("Waypoint01", npc.nextWaypoint.name);
    }

    [Fact]
    public void LeftAndRightAreAQuarterTurnFromEachHeading()
    {
        Load("town");
        var terrorist = Find<Terrorist>("Terrorist");
        // Each row is a heading with the direction a left turn and a right turn must give, e.g.
        // north gives west on the left and east on the right.
        var turns = new[] { (Direction.north, Direction.west, Direction.east), (Direction.south, Direction.east, Direction.west),
            (Direction.east, Direction.north, Direction.south), (Direction.west, Direction.south, Direction.north) };
        foreach (var (heading, left, right) in turns)
        {
            terrorist.lastDirection = heading;
            Type("LeftArrow");
            Assert.Equal(left, terrorist.nextDirection);
            // The heading is set again so the right turn starts from the same heading as the left
            // one.
            terrorist.lastDirection = heading;
            Type("D");
            Assert.Equal(right, terrorist.nextDirection);
        }
    }

    [Fact]
    public void TheTerroristTakesTheChosenTurn_TurnsBackOnS_AndStartsTheNextLegOnReturn()
    {
        Load("town");
        var terrorist = Find<Terrorist>("Terrorist");
        Type("A", "wait 2.5");
        // After A and 2.5 seconds the terrorist has gone north from Waypoint10 to Waypoint11.
        Assert.Equal(("Waypoint10", "Waypoint11", Direction.north), (terrorist.lastWaypoint.name, terrorist.actualWaypoint.name, terrorist.lastDirection));
        Type("S");
        // S swaps the last and current waypoints and reverses the heading to south.
        Assert.Equal(("Waypoint11", "Waypoint10", Direction.south), (terrorist.lastWaypoint.name, terrorist.actualWaypoint.name, terrorist.lastDirection));
        var next = terrorist.nextWaypoint;
        Type("Return");
        // Return makes the next waypoint saved before it the current one.
        Assert.Equal(next, terrorist.actualWaypoint);
    }

    [Fact]
    public void AtADeadEndTheTerroristTurnsBack()
    {
        Load("town");
        Find<WaypointInfo>("Waypoint20").siblings.Remove(GameObject.Find("Waypoint21"));
        Type("wait 2.5");
        var terrorist = Find<Terrorist>("Terrorist");
        // Without Waypoint21, the terrorist reaching Waypoint20 must head back to Waypoint10,
        // where it came from.
        Assert.Equal(("Waypoint20", "Waypoint10"), (terrorist.actualWaypoint.name, terrorist.nextWaypoint.name));
    }

    [Fact]
    public void SpaceThrowsABombOnlyInsideABuildingParkAndOncePerCooldown()
    {
        Load("town");
        // At the start the terrorist is outside a building park, so Space throws nothing; four
        // seconds later two presses give a single bomb thrown upward.
        Type("Space");
        Assert.Empty(Object.FindObjectsOfType<Bomb>());
        Type("wait 4", "Space", "Space");
        Assert.True(Object.FindObjectsOfType<Bomb>().Single().GetComponent<Rigidbody>().velocity.y > 0);
        // Speed 0 keeps the terrorist in the park; 14.9 seconds after the throw no new bomb comes,
        // and 0.1 more allows one, which puts the cooldown at 15 seconds. The first bomb is gone
        // by then, as it lives at most seven.
        Type("set Terrorist NavMeshAgent speed 0", "wait 14.9", "Space");
        Assert.Empty(Object.FindObjectsOfType<Bomb>());
        Type("wait 0.1", "Space");
        Assert.Single(Object.FindObjectsOfType<Bomb>());
    }

    [Fact]
    public void ABombLivesFourToSevenSecondsThenLeavesARadarForFour()
    {
        Load("town");
        Type("wait 4", "Space");
        float life = 0;
        // Each look adds one Host.Step to the measured life until no Bomb remains.
        for (; Object.FindObjectsOfType<Bomb>().Length > 0; life += Host.Step)
            Type("look");
        Assert.InRange(life, 3.99f, 7.05f);
        // The radar still exists 3.9 seconds after the bomb goes and is gone at 4.1.
        Type("wait 3.9");
        Assert.NotNull(GameObject.Find("Radar(Clone)"));
        Type("wait 0.2");
        Assert.Null(GameObject.Find("Radar(Clone)"));
    }

    [Fact]
    public void InsideARadarThePlayerTurnsDetectedColourAndBackOnLeaving()
    {
        Load("town");
        var renderer = Find<Renderer>("Terrorist");
        // Speed 0 keeps the player in place, and 7.1 seconds is past the longest bomb life, so the
        // radar has come and the colour is black.
        Type("wait 4", "Space", "set Terrorist NavMeshAgent speed 0", "wait 7.1");
        Assert.Equal(Color.black, renderer.material.color);
        // Five more seconds outlast the radar's four, so the colour is back to red.
        Type("set Terrorist NavMeshAgent speed 3.5", "wait 5");
        Assert.Equal(Color.red, renderer.material.color);
    }

    [Fact]
    public void AClickedMarkerMovesThePlayerAlongItsWaypoints_AndTheLastEntryStaysTheTarget()
    {
        Load("old");
        var player = Find<Player>("Player");
        // x 227 on the 800 wide screen aims the ray left of centre, at a marker whose first
        // waypoint is Stop1.
        Type("click 227 300");
        Assert.Equal("Stop1", player.actualWaypoint.name);
        // Three more clicks and eight seconds leave the player standing on Stop2, the last entry.
        Type("click 227 300", "click 227 300", "click 227 300", "wait 8");
        Assert.Equal("Stop2", player.actualWaypoint.name);
        Near(player.actualWaypoint.transform.position, player.transform.position);
    }

    [Fact]
    public void TheOldPlayerStepsUnlessBlocked_Turns_WalksToAClick_AndDropsABombAtTheBuilding()
    {
        Load("old");
        var player = Find<OldPlayer>("OldPlayer");
        Type("W", "W", "UpArrow");
        Near(new Vector3(0, 0, 2), player.transform.position);
        // D turns the player 45 degrees right of +z; A and S then leave it facing -z.
        Type("D");
        Near(new Vector3(0.7071f, 0, 0.7071f), player.transform.forward);
        Type("A", "S");
        Near(new Vector3(0, 0, -1), player.transform.forward);
        Assert.Contains("headset recentered", Type("R"));
        // The click at x 573 walks the player to (10, 0, 0) within three seconds and Space drops
        // the bomb at (10, 0, 2); 7.1 seconds later its radar has turned the player the detected
        // colour.
        Type("click 573 300", "wait 3", "Space");
        Near(new Vector3(10, 0, 0), player.transform.position);
        Near(new Vector3(10, 0, 2), GameObject.Find("Bomb(Clone)").transform.position);
        Type("wait 7.1");
        Assert.Equal(player.detectedColor, player.render.material.color);
    }

    [Fact]
    public void AMarkerRemovesItselfWhenAPlayerTouchesIt()
    {
        Load("old");
        Type("click 227 473", "wait 3");
        Assert.NotNull(GameObject.Find("Marker2"));
        Type("wait 1.2");
        // Marker2 is still there after three seconds and gone by 4.2, once the player touches it.
        Assert.Null(GameObject.Find("Marker2"));
    }

    [Fact]
    public void TheExplosionLightFollowsItsCurveOverTheTimeMultiplierScaledByTheIntensityMultiplier()
    {
        Load("old");
        Type("set ExplosionLight ExplosionsLightCurves GraphTimeMultiplier 2", "set ExplosionLight ExplosionsLightCurves GraphIntensityMultiplier 3", "wait 0.98");
        // With intensity multiplier 3, an intensity of 1.5 at 0.98 seconds means the curve gives
        // 0.5 there.
        Assert.Equal(1.5f, Find<Light>("ExplosionLight").intensity, 0.01f);
    }

    [Fact]
    public void TheFlashShowsOnEnableAndHidesTimeDelayLater()
    {
        Load("old");
        var flash = Find<Renderer>("ExplosionFlash");
        Type("wait 1");
        Assert.True(flash.enabled);
        Type("wait 0.1");
        Assert.False(flash.enabled);
    }

    [Fact]
    public void TheShaderQueueMovesByAddQueue_TheProjectorsLater_AndResetsOnDisable()
    {
        Load("old");
        var projector = Find<Projector>("ExplosionDecal");
        Type("wait 0.1");
        // The queue is still 2000 after 0.1 seconds and moves by one only by 0.2.
        Assert.Equal(2000, projector.material.renderQueue);
        Type("wait 0.1");
        Assert.Equal(2001, projector.material.renderQueue);
        var radar = Object.Instantiate(Find<OldPlayer>("OldPlayer").prefabBomb.GetComponent<Bomb>().radarPrefab);
        Type("look");
        Assert.Equal(2001, radar.GetComponent<Renderer>().sharedMaterial.renderQueue);
        radar.SetActive(false);
        // Deactivating resets the shared material's queue to -1 at once, with no frame run in
        // between.
        Assert.Equal(-1, radar.GetComponent<Renderer>().sharedMaterial.renderQueue);
    }

    [Fact]
    public void TheDemoRestartsEveryEffectEveryTimeDelayToReactivate()
    {
        Load("old");
        Type("wait 2.9");
        // The flash, hidden at 2.9 seconds, is on again at 3.1 with the light back near zero, so
        // the demo restarts between those times.
        Assert.False(Find<Renderer>("ExplosionFlash").enabled);
        Type("wait 0.2");
        Assert.True(Find<Renderer>("ExplosionFlash").enabled);
        Assert.True(Find<Light>("ExplosionLight").intensity < 0.1f);
    }

    [Fact]
    public void ChangingParticlesScaleRescalesTheParticleSystemsUnderIt()
    {
        Load("old");
        Type("set ExplosionParticles ExplosionsParticleSystemScaler particlesScale 2", "set ExplosionParticles ExplosionsParticleSystemScaler particlesScale 0");
        // The stub particles start at size 1 and speed 5, so scale 2 gives 2 and 10, and the scale
        // of 0 that follows leaves those values.
        Assert.All(Find<ExplosionsParticleSystemScaler>("ExplosionParticles").GetComponentsInChildren<ParticleSystem>(),
            particles => Assert.Equal((2f, 10f), (particles.startSize, particles.startSpeed)));
    }

    [Fact]
    public void TheFPSLabelShowsTheFramesOfTheLastSecond()
    {
        Load("town");
        Type("wait 2");
        // The label counts the frames of the last second, so 49 to 51 holds only when Host.Step is
        // near a fiftieth of a second.
        Assert.InRange(int.Parse(GUI.labels.Single().Substring("FPS: ".Length)), 49, 51);
    }
}
