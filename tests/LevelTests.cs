/*
 * Drives the Level scene through Host verbs and checks its objectives, hold-to-unlock machines,
 * sliding doors, objective zones, HUD bars, win and loss screens, vision filters, slot saves,
 * security camera, NPC and timed props. Objective flags are read back as PlayerPrefs integers
 * under GameConfiguration.objectivesKey plus an index, where 1 marks a completed objective. Game
 * time moves only through "wait" lines, so a timer is pinned by asserting on both sides of it,
 * such as at 1.9 and at 2 seconds.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Xunit;

public class LevelTests : SceneTest
{
    public LevelTests() : base("Level")
    {
    }

    /// <summary>
    /// Reads the ObjectiveBar slider, which shows how far a hold on the unlock button has got.
    /// </summary>
    static float Bar()
    {
        return Find("ObjectiveBar").GetComponent<Slider>().value;
    }

    /// <summary>
    /// Checks the component's own enabled flag, not whether its GameObject is active.
    /// </summary>
    static bool Enabled<T>(string name) where T : Behaviour
    {
        return Find(name).GetComponent<T>().enabled;
    }

    [Fact]
    public void ObjectivesButtonListsEachObjectiveWithItsSavedStatus()
    {
        // Seeded before the reload so the Objectives screen reads it; key index 1 shows on the
        // second row (Title#2, Status#2), so rows are numbered one above their keys.
        PlayerPrefs.SetInt(GameConfiguration.objectivesKey + "1", 1);
        Run("load Level", "click Objectives");
        Assert.True(Active("ObjectivesScreen"));
        Assert.Equal("Objective : 2", Text("Title#2"));
        Assert.Equal("Open the vault door", Text("Description#2"));
        // Three rows, and only the seeded one reads completed.
        Assert.Equal(new[] { "INCOMPLETE.", "COMPLETED.", "INCOMPLETE." }, new[] { Text("Status#1"), Text("Status#2"), Text("Status#3") });
        // Red marks an incomplete objective and blue a completed one.
        Assert.Equal(Color.red, Find("Status#1").GetComponent<Text>().color);
        Assert.Equal(Color.blue, Find("Status#2").GetComponent<Text>().color);
        Run("click Back");
        Assert.False(Active("ObjectivesScreen"));
    }

    [Fact]
    public void HoldingTheUnlockButtonUnlocksTheMachine()
    {
        Run("enter SecurityMachine");
        Assert.True(Active("UnlockButton"));
        // The unlock button takes a sprite named after the machine the player entered.
        Assert.Equal("SecurityMachine", Find("UnlockButton").GetComponent<Image>().sprite.name);
        Run("down UnlockButton");
        // While the button is held the player is swapped for a third-person model placed at
        // PlayerPos, with its camera placed at CameraPos.
        Assert.True(Active("ThirdPersonModel"));
        Assert.False(Active("Player"));
        Assert.Equal(Find("PlayerPos").transform.position, Find("ThirdPersonModel").transform.position);
        Assert.Equal(Find("CameraPos").transform.position, Find("ThirdPersonCam").transform.position);
        Assert.Equal(1f, Find("ThirdPersonModel").GetComponent<Animator>().GetFloat("State"));
        // The bar starts at 0.05 and reaches 1.55 after 0.6 s, a rise of 1.5 / 0.6 = 2.5 per
        // second.
        Assert.Equal(0.05f, Bar(), 3);
        Run("wait 0.6");
        Assert.Equal(1.55f, Bar(), 3);
        // At 0.6 s the objective is still unsaved; it completes within the next 0.2 s.
        Assert.Equal(0, PlayerPrefs.GetInt(GameConfiguration.objectivesKey + "0"));
        Run("wait 0.2");
        Assert.False(Active("SecurityMachine"));
        Assert.False(Active("MachineLights"));
        Assert.Equal(1, PlayerPrefs.GetInt(GameConfiguration.objectivesKey + "0"));
        // Unlocking the security machine turns on both enemies of the first spawner and hands
        // control back to the player.
        Assert.True(Active("Spawner1Enemy1") && Active("Spawner1Enemy2"));
        Assert.True(Active("Player") && Active("Controls"));
        Assert.False(Active("ThirdPersonModel") || Active("ThirdPersonCam") || Active("UnlockButton") || Active("ObjectiveBar"));
    }

    [Fact]
    public void ReleasingEarlyResetsTheBarAndAGatedMachineStaysLocked()
    {
        // Letting go after 0.3 s drops the bar back to 0, and the machine stays active.
        Run("enter SecurityMachine", "down UnlockButton", "wait 0.3", "up UnlockButton");
        Assert.Equal(0f, Bar());
        Assert.False(Active("ObjectiveBar"));
        Assert.True(Active("Player"));
        Assert.False(Active("ThirdPersonModel"));
        Assert.True(Active("SecurityMachine"));
        // Holding the server machine for a full second does nothing while objective 0 is still
        // open, so objective 2 stays unset.
        Run("exit SecurityMachine", "enter ServerMachine", "down UnlockButton", "wait 1");
        Assert.Equal(0f, Bar());
        Assert.True(Active("Player"));
        Assert.True(Active("ServerMachine"));
        Assert.Equal(0, PlayerPrefs.GetInt(GameConfiguration.objectivesKey + "2"));
        // Once the security machine has been unlocked, the same hold on the server machine
        // completes objective 2.
        Run("exit ServerMachine", "enter SecurityMachine", "down UnlockButton", "wait 1", "enter ServerMachine", "down UnlockButton", "wait 1");
        Assert.False(Active("ServerMachine"));
        Assert.Equal(1, PlayerPrefs.GetInt(GameConfiguration.objectivesKey + "2"));
    }

    [Fact]
    public void AnUnlockedDoorSlidesOpenThenCompletesItsObjective()
    {
        Run("enter Door", "down UnlockButton", "wait 0.3");
        // At 0.3 s the left half has started moving, but the door is still active and objective 1
        // is unset.
        Assert.True(Find("DoorLeft").transform.localPosition.x < 0f);
        Assert.True(Active("DoorLeft"));
        Assert.Equal(0, PlayerPrefs.GetInt(GameConfiguration.objectivesKey + "1"));
        Run("wait 0.6");
        Assert.False(Active("DoorLeft") || Active("DoorRight"));
        // By 0.9 s the halves sit at local x -1 and +1, both are hidden, the objective is saved
        // and the door's ObjectiveMachine is switched off.
        Assert.Equal(-1f, Find("DoorLeft").transform.localPosition.x, 2);
        Assert.Equal(1f, Find("DoorRight").transform.localPosition.x, 2);
        Assert.Equal(1, PlayerPrefs.GetInt(GameConfiguration.objectivesKey + "1"));
        Assert.True(Active("Spawner2Enemy1"));
        Assert.True(Active("Player"));
        Assert.False(Find("Door").GetComponent<ObjectiveMachine>().enabled);
    }

    [Fact]
    public void AnObjectiveZoneOpensItsObjectiveAndCountsItsTaskOnce()
    {
        // The objective button is shown only while the player is inside the zone.
        Run("enter ObjectiveZone");
        Assert.True(Active("ObjectiveButton"));
        Run("exit ObjectiveZone");
        Assert.False(Active("ObjectiveButton"));
        Run("enter ObjectiveZone", "click ObjectiveButton");
        Assert.True(Active("ObjectivePanel") && Active("ObjectiveItem"));
        Assert.False(Active("ObjectiveButton"));
        // Opening the objective disables the zone's collider so the zone cannot fire again.
        Assert.False(Enabled<BoxCollider>("ObjectiveZone"));
        Run("wait 5");
        Assert.False(Active("ObjectivePanel") || Active("ObjectiveItem"));
        // One counted task gives a progress fill of 0.5 × 1 / 5 = 0.1, the task half of the bar
        // over five tasks.
        Assert.Equal(0.1f, Fill("ProgressBar"), 4);
        // The zone's map marker is still there at 5 s and gone by 6 s.
        Assert.NotNull(Find("ObjectiveZone").GetComponent<MapMarker>());
        Run("wait 1");
        Assert.Null(Find("ObjectiveZone").GetComponent<MapMarker>());
        Run("enter LastZone");
        // LastZone counts a second task: 0.5 × 2 / 5 = 0.2.
        Assert.Equal(0.2f, Fill("ProgressBar"), 4);
        // After a reload, entering LastZone and clicking the button does not open ObjectiveZone's
        // item, and that zone keeps its collider enabled.
        Run("load Level", "enter ObjectiveZone", "exit ObjectiveZone", "enter LastZone", "click ObjectiveButton");
        Assert.True(Enabled<BoxCollider>("ObjectiveZone"));
        Assert.False(Active("ObjectiveItem"));
    }

    [Fact]
    public void CompletingTheLastObjectiveWins()
    {
        // Completing objective index 3 ends the game at once: kills and headshots are 0, health is
        // the full 100, and GAME_COMPLETE is logged exactly once.
        Run("send GameManager CompleteObjective 3");
        Assert.True(Active("GameOverScreen"));
        Assert.Equal(new[] { "MISSION COMPLETE", "0", "0", "100" }, new[] { Text("GameOverTitle"), Text("EnemiesKilled"), Text("HeadShots"), Text("HealthLeft") });
        Assert.Equal(1, Logged("GameEvent GAME_COMPLETE"));
    }

    [Fact]
    public void CountingEveryTaskWinsTwoSecondsLater()
    {
        // Five TaskCompleted events count every task; the game-over screen is still hidden at 1.9
        // s and shows MISSION COMPLETE at 2 s.
        for (int i = 0; i < 5; i++)
        {
            Run("send StatusBar GameEvent TaskCompleted");
        }
        Run("wait 1.9");
        Assert.False(Active("GameOverScreen"));
        Run("wait 0.1");
        Assert.Equal("MISSION COMPLETE", Text("GameOverTitle"));
    }

    [Fact]
    public void HudFollowsThePlayerAndZeroHealthFails()
    {
        // Starting HUD values for the rifle loadout; 131 is the enemy total used by the kill and
        // progress bars.
        Assert.Equal(new[] { "90", "30", "24", "3", "0", "131" }, new[] { Text("Ammo"), Text("Clip"), Text("BulletsLeft"), Text("Grenades"), Text("Kills"), Text("TotalEnemies") });
        Assert.Equal("Rifle", Find("WeaponImage").GetComponent<Image>().sprite.name);
        Assert.Equal(0.8f, Fill("StaminaBar"));
        Run("send Player ApplyDamage 25");
        // 25 damage leaves a health fill of 0.75, so health runs from 100.
        Assert.Equal(0.75f, Fill("HealthBar"));
        Run("send StatusBar GameEvent EnemyKilled", "send StatusBar GameEvent TaskCompleted", "send StatusBar GameEvent TaskCompleted");
        Assert.Equal("1", Text("Kills"));
        // One kill out of 131 fills the kill bar to 1/131.
        Assert.Equal(1f / 131f, Fill("KillBar"), 5);
        // Progress is half kills and half tasks: 0.5 × 1/131 + 0.5 × 2/5 ≈ 0.0038 + 0.2 = 0.2038.
        Assert.Equal(0.5f / 131f + 0.5f * 2f / 5f, Fill("ProgressBar"), 5);
        Assert.False(Active("GameOverScreen"));
        // The remaining 75 damage brings health to 0, which shows MISSION FAILED and logs
        // GAME_OVER but not GAME_COMPLETE.
        Run("send Player ApplyDamage 75");
        Assert.True(Active("GameOverScreen"));
        Assert.Equal(new[] { "MISSION FAILED", "1", "0" }, new[] { Text("GameOverTitle"), Text("EnemiesKilled"), Text("HealthLeft") });
        Assert.Equal(0, Logged("GameEvent GAME_COMPLETE"));
        Assert.Equal(1, Logged("GameEvent GAME_OVER"));
    }

    [Fact]
    public void NightAndThermalVisionTakeTurns()
    {
        // J turns on night vision; the Thermal button then swaps it for thermal, so only one
        // filter is enabled at a time.
        Run("key J");
        Assert.True(Enabled<CameraFilterPack_Oculus_NightVision3>("MainCamera"));
        Assert.False(Enabled<CameraFilterPack_Classic_ThermalVision>("MainCamera"));
        Run("click Thermal");
        Assert.True(Enabled<CameraFilterPack_Classic_ThermalVision>("MainCamera"));
        Assert.False(Enabled<CameraFilterPack_Oculus_NightVision3>("MainCamera"));
        // A second Thermal click turns thermal off again.
        Run("click Thermal");
        Assert.False(Enabled<CameraFilterPack_Classic_ThermalVision>("MainCamera"));
    }

    [Fact]
    public void SlotStatsAreSavedAndTheTaskPopUpFollows()
    {
        // Stats are written under slot-suffixed keys, here slot 2.
        Run("send StatusBar GameEvent EnemyKilled", "send StatusBar taskcompelete", "send StatusBar saveGame 2");
        Assert.Equal(1, PlayerPrefs.GetInt("slot_killedEnemy_2"));
        Assert.Equal(1, PlayerPrefs.GetInt("slot_taskCompleted_2"));
        // Saved percent for one kill and one task: 0.5/131 + 0.5 × 1/5 ≈ 0.1038.
        Assert.Equal(0.5f / 131f + 0.1f, PlayerPrefs.GetFloat("slot_gamePercent_2"), 5);
        // GetGamePercent returns the same value times 100: 50/131 + 10 ≈ 10.38.
        Assert.Equal(50f / 131f + 10f, StatusBar.instance.GetGamePercent(2), 3);
        Assert.Equal(1f, PlayerPrefs.GetFloat("saveTriggerId_2_posY"));
        // The task pop-up is still hidden at 2.9 s and shows the completed-task count at 3 s.
        Run("wait 2.9");
        Assert.False(Active("TaskPopUp"));
        Run("wait 0.1");
        Assert.Equal("Tasks completed : 1", Text("TaskPopUpText"));
        Assert.True(Active("TaskPopUp"));
    }

    [Fact]
    public void SecurityCameraAlertsOnThePlayerAndBreaksOnTheSecondHit()
    {
        // The player entering the view trigger turns the halo red and enables the trigger's alarm
        // audio.
        Run("enter ViewTrigger");
        Assert.True(Active("HaloRed"));
        Assert.False(Active("HaloGreen"));
        Assert.True(Enabled<AudioSource>("ViewTrigger"));
        // The first DestroyCamera call leaves the camera working, and the second breaks it.
        Run("send SecurityCamera DestroyCamera");
        Assert.False(Active("Sparks"));
        Run("send SecurityCamera DestroyCamera");
        Assert.True(Active("Sparks") && Active("DestroyedCamera"));
        Assert.False(Active("HaloRed"));
        // A broken camera hides its head mesh, stops its animator and removes its view trigger
        // outright.
        Assert.False(Enabled<MeshRenderer>("CameraHead") || Enabled<Animator>("SecurityCamera"));
        Assert.False(Exists("ViewTrigger"));
    }

    [Fact]
    public void NpcPausesAndResumesWithinItsOffsets()
    {
        NavMeshAgent agent = Find("NPC").GetComponent<NavMeshAgent>();
        // Starts the list at the current time, so the first interval is measured from the start of
        // the test.
        List<float> switches = new List<float> { Time.time };
        bool last = agent.enabled;
        // 1000 waits of 0.02 s cover 20 s, sampling the agent's enabled flag after each.
        for (int frame = 0; frame < 1000; frame++)
        {
            Run("wait 0.02");
            if (agent.enabled != last)
            {
                last = agent.enabled;
                switches.Add(Time.time);
            }
        }
        // At least seven pause or resume switches, each 1 to 3.05 s after the previous one.
        Assert.True(switches.Count >= 7);
        for (int i = 1; i < switches.Count; i++)
        {
            Assert.InRange(switches[i] - switches[i - 1], 1f, 3.05f);
        }
    }

    [Fact]
    public void NpcSpawnTurnsOnWhileThePlayerIsInside()
    {
        Run("enter NpcSpawn");
        // The spawned NPC stays active only while the player is inside the spawn trigger.
        Assert.True(Active("SpawnedNPC"));
        Run("exit NpcSpawn");
        Assert.False(Active("SpawnedNPC"));
    }

    [Fact]
    public void FanTurnsItsSpeedInDegreesEachFrame()
    {
        Run("wait 1");
        // After one second of waiting the fan's local y angle reads 102 degrees.
        Assert.Equal(102f, Find("Fan").transform.localEulerAngles.y, 2);
    }

    [Fact]
    public void DecalIsRemovedAfterItsLifeTime()
    {
        // The decal still exists at 2.9 s and is gone by 3.1 s.
        Run("wait 2.9");
        Assert.True(Exists("Decal"));
        Run("wait 0.2");
        Assert.False(Exists("Decal"));
    }

    [Fact]
    public void HoseParticlesPutOutTheFireTheyHit()
    {
        // Spraying a target that is not the fire leaves the fire burning.
        Run("spray Hose NpcSpawn");
        Assert.True(Active("Fire"));
        Run("spray Hose Fire");
        Assert.False(Active("Fire"));
    }
}
