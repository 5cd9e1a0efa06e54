/*
 * Drives the ad glue, the ad button, the tree spawner, the object pools and their example
 * spawners, and two UI helpers through the Game and PlayerLoop test harness, checking results via
 * logs, pool contents and object state. Most tests start from Game.Fresh, then either load a named
 * scene or build one in code through Scene, which registers a builder under "Pools" and runs it
 * for a set time. Time then moves only through PlayerLoop.Run or Step, so each check is tied to
 * how many simulated seconds have passed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PathologicalGames;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class PartsTests
{
    [Fact]
    public void AdGlueBannerVideoExitAndCallbackMessages()
    {
        Game.Fresh();
        Game.Load("Entry");
        // The ad calls are checked only by the lines they write to the game log.
        IAd ad = AdManager.instance.curAd;
        ad.ShowBanner(AlneNorAd.TOP);
        Assert.True(Game.Logged("Ad: banner 2"));
        ad.HideBanner();
        Assert.True(Game.Logged("Ad: close banner"));
        ad.ShowExit();
        Assert.True(Game.Logged("Ad: full screen 13"));

        AdCallback callback = Game.Find<AdCallback>();
        List<int> reported = new List<int>();
        // The reward callback is kept in a list so the test can count how many times each video
        // type is reported.
        AdManager.instance.PlayVideo(AdManager.REVIVE_TYPE, reported.Add);
        // The padded " 2 " and the plain "2" both follow a single PlayVideo, yet only one report
        // is expected, so the pending request is used up by the first answer.
        callback.VedioPlayedCallback(" 2 ");
        callback.VedioPlayedCallback("2");
        Assert.Equal(new[] { AdManager.REVIVE_TYPE }, reported);
        Assert.Equal(0, PlayerData.instance.gold);
        // An answer of "1" pays FREE_GOLDS even though no gold video was requested, while the
        // revive answer left gold at zero.
        callback.VedioPlayedCallback("1");
        Assert.Equal(AdManager.FREE_GOLDS, PlayerData.instance.gold);
        // Parsing is strict: a non-numeric answer throws FormatException instead of being ignored.
        Assert.Throws<FormatException>(() => callback.VedioPlayedCallback("two"));

        AdManager.instance.ShowInterstitial(AlneNorAd.PAGE_PAUSE, AdManager.INTERSECT_CUSTOM_PAUSE, reported.Add);
        // Closing the interstitial brings the report count to two.
        callback.InterstitialClosed("1");
        Assert.Equal(2, reported.Count);

        bool quit = false;
        Action onQuit = () => quit = true;
        // Application.quitting is static, so the handler is removed before asserting; otherwise it
        // would leak into later tests.
        Application.quitting += onQuit;
        callback.ExitCallback("0");
        Assert.False(quit);
        callback.ExitCallback("1");
        Application.quitting -= onQuit;
        Assert.True(quit);
    }

    [Fact]
    public void AdButtonFollowsHasVideo()
    {
        Game.Fresh();
        Game.Load("Entry");
        UIADButton button = Game.Find<UIADButton>();
        Assert.True(button.button.interactable);
        AdManager.instance.curAd = new NoVideoAd();
        // A little over three seconds pass before the button is expected to notice the new ad has
        // no video and turn off.
        PlayerLoop.Run(3.1f);
        Assert.False(button.button.interactable);
    }

    [Fact]
    public void TreeSpawnerUsesEachSlotOnce()
    {
        // Five fresh loads, so the slot checks hold across more than one spawned layout.
        for (int run = 0; run < 5; run++)
        {
            Game.Fresh();
            Game.Load("Level");
            Transform trees = Game.Find<TreeSpawner>().transform;
            List<Transform> spawned = Enumerable.Range(0, trees.childCount).Select(trees.GetChild).ToList();
            // Counting distinct (x, z) pairs against the child count shows no two objects share a
            // slot.
            Assert.Equal(spawned.Count, spawned.Select(t => (t.localPosition.x, t.localPosition.z)).Distinct().Count());
            // Every object sits in one of four lanes along x.
            Assert.All(spawned, t => Assert.Contains(t.localPosition.x, new[] { -7f, -3.5f, 0f, 3.5f }));
            // Trees and stones come in pairs, one a side; a house comes alone.
            List<Transform> pairs = spawned.FindAll(t => t.name != "House(Clone)");
            Assert.Equal(pairs.Count(t => t.localPosition.z > 0), pairs.Count(t => t.localPosition.z < 0));
        }
        // More trees than slots fill each side's 16 slots.
        Scene(() =>
        {
            TreeSpawner many = new GameObject("TreeSpawner").AddComponent<TreeSpawner>();
            many.treePrefab = Scenes.Prefab("Tree").transform;
            many.stonePrefab = Scenes.Prefab("Stone").transform;
            // Setting min and max to 100 forces 100 trees, far past the 32 slots, so the count is
            // capped by slots alone: 16 per side times 2 sides gives 32.
            many.minTreeCount = many.maxTreeCount = 100;
        }, 0.1f);
        Assert.Equal(32, Game.Find<TreeSpawner>().transform.childCount);
    }

    /// <summary>Builds a scene of the given objects, then runs it.</summary>
    static void Scene(Action build, float seconds)
    {
        // The game is reset before the builder is registered, so Load runs this builder on a clean
        // state.
        Game.Fresh();
        SceneManager.builders["Pools"] = build;
        // The build runs when "Pools" loads, then the loop runs for the given seconds.
        Game.Load("Pools", seconds);
    }

    [Fact]
    public void PoolCreatedDelegateAndSpawnMessages()
    {
        Scene(() =>
        {
            // The delegate component is added before the pool so its log can name the pool once
            // the pool exists.
            new GameObject("Delegate").AddComponent<OnCreatedDelegateExample>();
            SpawnPool pool = new GameObject("Audio").AddComponent<SpawnPool>();
            pool.prefabs.Add(Scenes.Prefab("Coin", typeof(OnSpawnedExample)).transform);
        }, 0.1f);
        Assert.True(Game.Logged("Delegate ran for pool Audio"));
        SpawnPool audio = PoolManager.Pools["Audio"];
        Transform coin = audio.Spawn("Coin", Vector3.one, Quaternion.identity);
        audio.Despawn(coin);
        // Spawning after a despawn returns the very same Transform, so the pool reuses instances.
        Assert.Same(coin, audio.Spawn("Coin", Vector3.one, Quaternion.identity));
        // Splitting the log on the message yields one more piece than there are matches: two
        // spawns give three pieces, so two.
        Assert.Equal(2, Game.log.ToString().Split("OnSpawned running for 'Coin(Clone)' in pool 'Audio'").Length - 1);
        Assert.True(Game.Logged("OnDespawned unning for 'Coin(Clone)'"));
    }

    [Fact]
    public void ParticleSpawnersReuseStoppedSystems()
    {
        // The prefab is made outside the builder so both spawners in the scene share one instance.
        ParticleSystem prefab = Scenes.Prefab("Sparks", typeof(ParticleSystem)).GetComponent<ParticleSystem>();
        Scene(() =>
        {
            new GameObject("Particles").AddComponent<SpawnPool>();
            ParticleWaitTest wait = new GameObject("Wait").AddComponent<ParticleWaitTest>();
            wait.particlesPoolName = "Particles";
            wait.particleSystemPrefab = prefab;
            ReallySimpleParticleSpawner simple = new GameObject("Simple").AddComponent<ReallySimpleParticleSpawner>();
            simple.poolName = "Particles";
            simple.prefab = prefab;
        }, 20);
        Transform pool = PoolManager.Pools["Particles"].transform;
        // Each system lives a second and spawns come at most one a second from each spawner.
        Assert.InRange(pool.childCount, 1, 4);
    }

    [Fact]
    public void AudioSpawnerPitchesAndPoolTakesStoppedSoundsBack()
    {
        AudioSource prefab = Scenes.Prefab("Beep", typeof(AudioSource)).GetComponent<AudioSource>();
        // The beep lasts half a second and the music ten, so the two are taken back at different
        // times.
        prefab.length = 0.5f;
        AudioSource music = Scenes.Prefab("Music", typeof(AudioSource)).GetComponent<AudioSource>();
        music.length = 10;
        Scene(() =>
        {
            GameObject go = new GameObject("Sounds");
            go.AddComponent<SpawnPool>();
            ReallySimpleAudioSpawner spawner = go.AddComponent<ReallySimpleAudioSpawner>();
            spawner.prefab = prefab;
            spawner.musicPrefab = music;
        }, 0.1f);
        Transform pool = PoolManager.Pools["Sounds"].transform;
        // Child order follows spawn order: the beep first, then the music.
        GameObject beep = pool.GetChild(0).gameObject, song = pool.GetChild(1).gameObject;
        // Each beep gets a random pitch between 0.7 and 1.4.
        Assert.InRange(beep.GetComponent<AudioSource>().pitch, 0.7f, 1.4f);
        PlayerLoop.Run(0.9f);
        // At one second in, the half-second beep has been taken back while the music still plays.
        Assert.False(beep.activeSelf);
        Assert.True(song.activeSelf);
        PlayerLoop.Run(1.5f);
        Assert.False(song.activeSelf);
        // By 2.5 seconds the same beep object is active again, so it was reused, while the music
        // is inactive.
        Assert.True(beep.activeSelf);
        PlayerLoop.Run(2.7f);
        Assert.False(song.activeSelf);
        // Still two children after more time, so no new instance was created.
        Assert.Equal(2, pool.childCount);
    }

    [Fact]
    public void PoolDestroyedAndCreatedInTheSameFrame()
    {
        GameObject poolPrefab = Scenes.Prefab("Temp", typeof(SpawnPool));
        // The one-line builder gives the swapper its pool prefab, which it uses to replace the
        // "Temp" pool.
        Scene(() => new GameObject("Swap").AddComponent<DeleteAndCreateInSameFrame>().poolPrefab = poolPrefab.GetComponent<SpawnPool>(), 0.1f);
        SpawnPool first = PoolManager.Pools["Temp"];
        PlayerLoop.Run(2);
        SpawnPool second = PoolManager.Pools["Temp"];
        // Two seconds on, "Temp" names a new pool object.
        Assert.NotSame(first, second);
        PlayerLoop.Run(2);
        Assert.NotSame(second, PoolManager.Pools["Temp"]);
        // Only one "Temp(Clone)" root remains, so each replaced pool is removed.
        Assert.Single(PlayerLoop.roots, g => g.name == "Temp(Clone)");
    }

    [Fact]
    public void LookAtTargetFollowsAndAdapterHandsTheHudOn()
    {
        Game.Fresh();
        Game.Race();
        HUD hud = UIManager.instance.hud;
        UIManager.instance.hud = null;
        // Init puts back the same HUD that was cleared, so the adapter hands on the existing
        // instance rather than making one.
        Game.Find<UIAdapater>().Init();
        Assert.Same(hud, UIManager.instance.hud);

        Transform target = new GameObject("Target").transform;
        LookAtTargetUI look = new GameObject("Label").AddComponent<LookAtTargetUI>();
        look.target = target;
        target.position = new Vector3(1, 2, 3);
        PlayerLoop.Step();
        target.position = new Vector3(4, 5, 6);
        PlayerLoop.Step();
        // After each step the label sits at the target's latest position, not the first.
        Assert.Equal(new Vector3(4, 5, 6), look.transform.position);
    }
}
