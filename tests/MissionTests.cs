/*
 * Drives the Mission scene: the helicopter opening, hand-over to the player on landing, objective
 * bookkeeping, lookout kills, pause and replay, saving and loading, the sniper scope with its
 * bullet time, and death. Objective state is read straight from SniperManGameManager.Instance,
 * which each scene load replaces. That makes the same-instance checks show whether a verb reloaded
 * the scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MissionTests : SceneTest
{
    public MissionTests() : base("Mission")
    {
    }

    static SniperManGameManager Manager
    {
        get { return SniperManGameManager.Instance; }
    }

    /// <summary>
    /// Lands the player and waits 2.5 s, the point at which MissionStartsFromTheHelicopter shows
    /// the player and controls are back.
    /// </summary>
    static void Land()
    {
        Run("send GameManager PlayerLand true", "wait 2.5");
    }

    [Fact]
    public void MissionStartsFromTheHelicopterAndHandsOverOnLanding()
    {
        Assert.False(Active("Helmet1") || Active("Helmet2") || Active("InnerLap"));
        Assert.Equal(0f, Find("SaveScreen").GetComponent<CanvasGroup>().alpha);
        Assert.Equal("Objective : 3", Text("Title#3"));
        Assert.Equal("INCOMPLETE.", Text("Status#1"));
        Run("wait 1");
        Assert.True(Active("Helicopter"));
        Assert.False(Active("Player") || Active("Controls"));
        // Objective 1 is still open while the helicopter flies and is completed only once the
        // player has landed.
        Assert.False(Manager.GetStatusOfObjective(1));
        Run("wait 2");
        Assert.True(Find("Listener").GetComponent<AudioListener>().enabled && Active("Map"));
        Run("send GameManager PlayerLand true", "wait 1");
        // One second after landing, the helicopter and cut-scene are gone but the player is not
        // yet active; control returns by 2.5 s.
        Assert.False(Active("Helicopter") || Active("CutScene") || Active("SkyDiver1"));
        Assert.False(Active("Player"));
        Run("wait 1.5");
        Assert.True(Active("Player") && Active("Controls") && Active("CrossHair") && Active("Map"));
        Assert.True(Manager.GetStatusOfObjective(1));
        Assert.False(Active("ThirdPersonUI"));
        Run("send GameManager PlayerUnderWater true", "send GameManager SetUseButton true");
        Assert.True(Active("Water") && Active("UseButton"));
    }

    [Fact]
    public void LookoutKillsCompleteTheSecondObjectiveOnce()
    {
        // Two lookout kills are not enough; the third completes objective 2 and spawns an enemy.
        Run("send GameManager OnLookOutEnemyKilled", "send GameManager OnLookOutEnemyKilled");
        Assert.False(Manager.GetStatusOfObjective(2));
        Run("send GameManager OnLookOutEnemyKilled");
        Assert.True(Manager.GetStatusOfObjective(2));
        Assert.True(Active("Spawner2Enemy3"));
        Run("send GameManager OnLookOutEnemyKilled");
        // A fourth kill does not log BeforeObjective again.
        Assert.Equal(1, Logged("GameEvent BeforeObjective"));
    }

    [Fact]
    public void ObjectiveIndexesZeroAndOneBothMarkTheFirstObjective()
    {
        // Index 0 and index 1 both complete the first objective; index 2 completes only the
        // second.
        Run("send GameManager CompleteObjective 0");
        Assert.True(Manager.GetStatusOfObjective(1));
        Assert.False(Manager.GetStatusOfObjective(2));
        Run("send GameManager CompleteObjective 2");
        Assert.True(Manager.GetStatusOfObjective(2));
        Assert.False(Manager.GetStatusOfObjective(3));
    }

    [Fact]
    public void AFailedLandingEndsTheMission()
    {
        // A landing that fails ends the mission at once and logs MissionFailed.
        Run("send GameManager PlayerLand false");
        Assert.True(Active("GameOverScreen"));
        Assert.False(Active("CrossHair"));
        Assert.Equal(1, Logged("GameEvent MissionFailed"));
    }

    [Fact]
    public void PauseResumeReplayAndMainMenu()
    {
        Run("click Pause");
        // Pausing freezes time with a timeScale of 0, and Resume sets it back to 1.
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Active("PauseScreen"));
        Assert.False(Active("CrossHair"));
        Run("click Resume");
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Active("PauseScreen"));
        Assert.True(Active("CrossHair"));
        SniperManGameManager first = Manager;
        Run("click Pause", "click Replay");
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal("Mission", SceneManager.GetActiveScene().name);
        // Replay reloads Mission with a new manager, restores timeScale 1 and logs MissionRestart
        // once.
        Assert.NotSame(first, Manager);
        Assert.Equal(1, Logged("GameEvent MissionRestart"));
        Run("click Pause", "click MainMenu");
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void SavingWritesSlotOneAndLoadingReloadsIt()
    {
        CanvasGroup screen = Find("SaveScreen").GetComponent<CanvasGroup>();
        Run("click Save");
        Assert.Equal(1f, screen.alpha);
        Assert.Equal("Saving game progress ... ", Text("SaveText"));
        Assert.False(Find("SaveOk").GetComponent<Button>().interactable);
        SniperManGameManager first = Manager;
        // A load requested while the save screen is still showing leaves the manager in place.
        Run("send GameManager LoadGame");
        Assert.Same(first, Manager);
        Run("wait 1.4");
        // After 1.4 s slot 1 holds the scene name "Mission".
        Assert.Equal("Mission", PlayerPrefs.GetString("SaveSystem_1"));
        Assert.Equal("Your game progress is saved successfully.", Text("SaveText"));
        Run("click SaveOk");
        // Dismissing the save screen hides it, stops it blocking raycasts and resets its text, bar
        // and OK button.
        Assert.Equal(0f, screen.alpha);
        Assert.False(screen.blocksRaycasts);
        Assert.Equal(" ", Text("SaveText"));
        Assert.Equal(0f, Find("SaveBar").GetComponent<Slider>().value);
        Assert.False(Find("SaveOk").GetComponent<Button>().interactable);
        Assert.True(Active("Map"));
        Run("send GameManager LoadGame");
        // With the save screen closed, LoadGame reloads the scene.
        Assert.NotSame(first, Manager);
    }

    [Fact]
    public void ScopeZoomsAndFocusBringsBulletTime()
    {
        Land();
        // The short wait lets the scope come up after the zoom click.
        Run("send GameManager SetCurrentWeapon Sniper", "click Zoom", "wait 0.04");
        Assert.True(Active("Scope"));
        Assert.False(Active("SniperMesh") || Active("Controls") || Active("Map"));
        Run("click ZoomOut");
        Assert.False(Active("Scope"));
        Assert.True(Active("SniperMesh") && Active("Controls") && Active("Map"));
        Run("click Focus");
        // Focus slows time to 0.9 and sets the zoom slider to 4; normal speed returns between 0.9
        // and 1.1 s.
        Assert.Equal(0.9f, Time.timeScale);
        Assert.Equal(4f, Find("ZoomSlider").GetComponent<Slider>().value);
        Run("wait 0.9");
        Assert.Equal(0.9f, Time.timeScale);
        Run("wait 0.2");
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void ObjectivesScreenAndDeath()
    {
        Land();
        Run("click Objectives");
        Assert.True(Active("ObjectivesScreen"));
        Assert.False(Active("Map"));
        Assert.Equal(new[] { "COMPLETED.", "INCOMPLETE." }, new[] { Text("Status#1"), Text("Status#2") });
        Assert.Equal(Color.blue, Find("Status#1").GetComponent<Text>().color);
        Run("send Player ApplyDamage 40");
        // 40 damage leaves 0.6 health, and the next 60 shows the game-over text half a second
        // later.
        Assert.Equal(0.6f, Fill("HealthBar"), 4);
        Run("send Player ApplyDamage 60", "wait 0.5");
        Assert.True(Active("GameOverScreen"));
        Assert.StartsWith("Don't lose hope Agent!", Text("GameOverText"));
        Assert.Equal(1, Logged("GameEvent MissionFailed"));
    }
}
