using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using Steamworks;
using UnityEngine;
using Xunit;

// The engine stand-in is one shared world, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the host's session as the program does, with PlayerPrefs in a file of the test's own, the
/// Steam stand-in signed in afresh, and web requests sent to a closed local port.
/// </summary>
static class Game
{
    public static Session start(bool steam = false, int seed = 7, string prefs = null, string proxy = "http://127.0.0.1:9")
    {
        PlayerPrefs.filePath = prefs ?? newPrefsFile();
        HttpClient.DefaultProxy = new WebProxy(proxy);
        SteamClient.reset("Tester");
        return new Session(steam, seed);
    }

    /// <summary>
    /// A PlayerPrefs file of a test's own, for a test that starts more than one session on it.
    /// </summary>
    public static string newPrefsFile() => Path.Combine(Path.GetTempPath(), "spaceshooter-tests", Guid.NewGuid() + ".json");

    /// <summary>
    /// A session already in the game scene, started from the menu's Start button.
    /// </summary>
    public static Session play(bool steam = false, int seed = 7, string prefs = null, string proxy = "http://127.0.0.1:9")
    {
        Session session = start(steam, seed, prefs, proxy);
        session.run("click StartButton");
        session.run("wait 2.1");
        Assert.Equal("SampleScene", Engine.activeScene);
        return session;
    }

    /// <summary>
    /// Stops the waves and the asteroid field and clears the field, through the game's own calls,
    /// so that a test meets only what it spawns.
    /// </summary>
    public static void quiet(Session session)
    {
        ClassManager.instance.waveManager.spawning = false;
        // A frame first, so an asteroid sent out this frame has started before it is returned.
        session.run("wait 0.02");
        ClassManager.instance.asteroidManager.stopAndResetAsteroids();
        ClassManager.instance.enemyManager.waveEnded();
        session.run("wait 0.1");
    }

    /// <summary>
    /// Ends the wave by its countdown, as an empty shop wave does, and waits for the shop.
    /// </summary>
    public static void shop(Session session)
    {
        ClassManager.instance.endWaveManager.startCoroutineForEndingWave(false);
        session.run("wait 3.1");
        Assert.NotNull(find("ShopPanel"));
    }

    public static GameObject find(string name) => Engine.sceneObjects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

    public static string text(string name) =>
        Engine.sceneObjects.Where(o => o.name == name && o.activeInHierarchy).Select(o => o.GetComponent<TMPro.TMP_Text>()).FirstOrDefault(t => t != null)?.text;

    public static T get<T>() where T : Component =>
        Engine.sceneObjects.Select(o => o.GetComponent<T>()).First(c => c != null);
}
