/*
 * Drives a new session from the main menu, once by mouse click and once by keyboard select, and
 * checks that the game scene loads, its managers are wired and the first wave arrives.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
    [Theory]
    [InlineData("click StartButton")]
    [InlineData("SelectKeyboard")]
    public void startingFromTheMenuLoadsTheGameAndItsFirstWave(string line)
    {
        Session session = Game.start();
        Assert.Contains("LoadingText: Loading...", session.run(line));
        // The load is checked on both sides of the two-second mark: the menu is still active at
        // 1.9 s, and SampleScene is active by 2.1 s.
        session.run("wait 1.9");
        Assert.Equal("MainMenu", Engine.activeScene);

        var lines = session.run("wait 0.2");

        Assert.Contains("== scene SampleScene ==", lines);
        Assert.NotNull(ClassManager.instance.playerAbilityController);
        Assert.NotNull(ClassManager.instance.sfxManager);
        Assert.NotNull(ClassManager.instance.abilityPanelButtonManager);
        Assert.Contains("QuestTrackerText: Quest: Destroy 0/10 asteroids", lines);
        // No enemy exists when the scene loads; after a further 1.5 s the first wave has spawned.
        Assert.Empty(GameObject.FindGameObjectsWithTag("Enemy"));
        session.run("wait 1.5");
        Assert.NotEmpty(GameObject.FindGameObjectsWithTag("Enemy"));
        Assert.Empty(Engine.errors);
    }
}
