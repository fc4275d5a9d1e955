/*
 * Drives the game end to end through the Play helper. Each test launches it, sometimes with saved
 * prefs text, and feeds it player steps as strings such as "hold", "click X", "key F" or "wait 1".
 * It advances frames until a condition holds or a limit runs out, then checks HUD texts, scene
 * objects, sounds, PlayerPrefs and the call log kept by ADManager. Tests about persistence run
 * "quit" and then Relaunch, so the values written at quit are read back in. Several assertions
 * read fields by their string names through Play.Get, so renaming such a field breaks those tests.
 */
using System.IO;
using System.Linq;
using com.brirevio.ad;
using com.unity3d.player;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using Xunit;

/// <summary>One test a job of shared/JOBS.md, through the example as a player drives it.</summary>
public class JobTests
{
    /// <summary>
    /// The four HUD texts, in the order Level, Score, Combo, Money, are compared as one tuple, so a
    /// failure shows all four at once.
    /// </summary>
    static (string, string, string, string) Hud => (Play.Text("Level"), Play.Text("Score"), Play.Text("Combo"), Play.Text("Money"));

    [Fact]
    public void Launch_ShowsTheSavedStateGoalsKnifeAndThemeAndInitsTheSdkOnce()
    {
        // Prefs text uses the saved-file layout of type, key and value separated by tabs, so money
        // starts at 70 and the HUD must show it.
        Play.Launch(prefs: "int\tmoney\t70\n");

        Assert.Equal(("关卡 1", "0", "x1", "70"), Hud);
        Assert.Equal(3, Play.Goals.Length);
        // On level one every goal must name one of the three starting foods, hold 0 points and
        // need 30 to fill.
        Assert.All(Play.Goals, g => Assert.Equal((true, 0, 30), (new[] { "Bread", "Cheese", "Tomato" }.Contains(Play.Get<SliceableData>(g, "sliceableData").name), g.Points, Play.Get<int>(g, "fillGoal"))));
        // The "(Clone)" suffix shows that the knife was instantiated under Knife Position rather
        // than placed in the scene.
        Assert.Equal("Default Knife(Clone)", GameObject.Find("Knife Position").transform.GetChild(0).name);
        var gradient = Object.FindObjectOfType<LineRenderer>().colorGradient;
        Assert.Contains(gradient, Play.Get<Gradient[]>(Object.FindObjectOfType<LevelTheme>(), "gradients"));
        // The fog must take the colour at time 0 of whichever gradient the theme chose.
        Assert.Equal(gradient.Evaluate(0), RenderSettings.fogColor);

        Play.Run("key F", "wait 2", "click Continue");
        // Calls starting with "Ins" are ignored. The listener and init must each appear exactly
        // once, in that order, even after the Continue step has gone on to the next level.
        Assert.Equal(new[] { "setListener SuperADSDK", "init" }, ADManager.calls.Where(c => !c.StartsWith("Ins")));
    }

    [Fact]
    public void Run_ThePlayerMovesAndTheBoardKeepsObjectsAheadLeapfrogsAndCleansUp()
    {
        Play.Launch();
        Play.Until(() =>
        {
            var ahead = Play.Objects.OrderBy(o => o.position.z).ToArray();
            // Checked on every frame until time 12: no two neighbouring objects along z may both
            // lack a Sliceable.
            Assert.DoesNotContain(ahead.Zip(ahead.Skip(1)), pair => !pair.First.GetComponent<Sliceable>() && !pair.Second.GetComponent<Sliceable>());
            return Time.time >= 12;
        }, 13);

        float z = Play.Player.transform.position.z;
        // At time 12 the player should be near z 36, which is 36 / 12 = 3 units a second, the same
        // speed the revive test expects.
        Assert.InRange(z, 35.5f, 36.5f);
        Assert.Equal((100f, 50f), (GameObject.Find("Platform1").transform.position.z, GameObject.Find("Platform2").transform.position.z));
        var objects = Play.Objects.OrderBy(o => o.position.z).ToArray();
        // Cleanup bounds the count to 9, at least one object stays more than 5 ahead, and none
        // lags more than 1.5 behind the trigger.
        Assert.InRange(objects.Length, 1, 9);
        Assert.True(objects.Last().position.z > z + 5);
        Assert.All(objects, o => Assert.True(o.position.z > GameObject.Find("Trigger").transform.position.z - 1.5f));
    }

    [Fact]
    public void Chop_ThrowsThePieceTintsTheParticlesScoresFillsTheGoalAndVibrates()
    {
        Play.Launch();
        // Haptic starts off, as the settings test shows, so it is switched on here to make
        // Vibration.count follow the chops.
        Play.Run("toggle Haptic", "hold");
        Play.Until(() => Play.Text("Score") != "0", 3);

        var pieces = Object.FindObjectsOfType<Rigidbody>().Where(rb => rb.CompareTag("Sliced")).ToArray();
        // Every sliced piece must be thrown: it is not kinematic, it falls under gravity and it
        // starts moving upward.
        Assert.All(pieces, p => Assert.True(!p.isKinematic && p.useGravity && p.velocity.y > 0));
        var data = pieces[0].transform.parent.GetComponent<Sliceable>().Data;
        var particles = Play.Get<ParticleSystem>(Play.Player, "sliceParticles");
        Assert.Equal((data.colorA, data.colorB), (particles.main.startColor.colorMin, particles.main.startColor.colorMax));
        // Each piece must add one point, one vibration and one particle play, so all three counts
        // equal the number of pieces.
        Assert.Equal((pieces.Length.ToString(), pieces.Length, pieces.Length), (Play.Text("Score"), Vibration.count, particles.playCount));
        Assert.Equal(pieces.Length, Play.Goals.First(g => Play.Get<SliceableData>(g, "sliceableData") == data).Points);
    }

    [Fact]
    public void Combo_ClimbsToRageAtX5_DrainsAfterARelease_AndADeskResetsIt()
    {
        Play.Launch();
        var anim = Play.Player.GetComponent<Animator>();
        var blur = Play.Get<SpriteRenderer>(Play.Player, "blurEffect");
        var combo = GameObject.Find("Combo").GetComponent<Text>();
        // comboColors is indexed by the combo value, so x5 must use colors[5] and x4 must use
        // colors[4].
        var colors = Play.Get<Color[]>(ScoreManager.Instance, "comboColors");

        Play.Run("hold");
        Play.OnFood(() => combo.text == "x5", 40);
        // At x5 rage is on: the animator runs at 1.2 and the blur sprite shows.
        Assert.Equal((colors[5], 1.2f, true), (combo.color, anim.GetFloat("Slicing Speed"), blur.enabled));

        Play.Run("wait 1", "release");
        Play.OnFood(() => combo.text == "x4", 3);
        // After a release the combo drops one step to x4. The slicing speed returns to 0.8 and the
        // blur hides.
        Assert.Equal((colors[4], 0.8f, false), (combo.color, anim.GetFloat("Slicing Speed"), blur.enabled));

        Play.Run("hold");
        Play.OnFood(() => combo.text == "x5", 5);
        var camera = GameObject.Find("Main Camera").transform;
        var rest = camera.localPosition;
        // With keep set to "Desk", hitting a desk must reset the combo to x1, end rage, play "hit"
        // and move the camera off its rest position.
        Play.OnFood(() => combo.text == "x1", 30, keep: "Desk");
        Assert.Equal((false, 0.8f, "hit"), (ScoreManager.Instance.Rage, anim.GetFloat("Slicing Speed"), Play.Sounds.Last().name));
        Assert.NotEqual(rest, camera.localPosition);
    }

    [Fact]
    public void Goals_WhenAllAreFullTheFinishComes4AheadAndReachingItWins()
    {
        Play.Launch();
        Play.Run("hold");
        float last = 0;
        // Until Finish(Clone) exists, the right side of || updates last with the furthest object z
        // on each frame. The comparison with 0 only stays false while objects lie ahead of 0, so
        // it serves only to track that z. For example, a last object at 96 must put the finish at
        // 100.
        Play.OnFood(() => GameObject.Find("Finish(Clone)") || (last = System.Math.Max(last, Play.Objects.Max(o => o.position.z))) < 0, 120);

        Assert.All(Play.Goals, g => Assert.Equal(30, g.Points));
        float finish = GameObject.Find("Finish(Clone)").transform.position.z;
        Assert.Equal(last + 4, finish, 3);
        // Speed 0 marks the stop at the finish. The start point moves there, and "win" plays
        // before the Win panel appears.
        Play.OnFood(() => Play.Speed == 0, 20);
        Assert.Equal(finish, GameObject.Find("Start Point").transform.position.z);
        Assert.Equal("win", Play.Sounds.Last().name);
        Assert.NotEqual("Win", Play.Panel);

        Play.Run("wait 1");
        string score = Play.Text("Score");
        // One second later the Win panel shows +30, a best score equal to the current score, and
        // the level label advanced to 2.
        Assert.Equal(("Win", "+30", score, "BEST " + score, "关卡 2"), (Play.Panel, Play.Text("Money Earned"), Play.Text("Current Score"), Play.Text("Best Score"), Play.Text("Level")));
        Assert.Equal("Insvideo", ADManager.calls.Last());
    }

    [Fact]
    public void Lose_MetalBreaksTheKnifeAndRevivePutsThePlayerBackOnEveryLevel()
    {
        Play.Launch();
        // Level one is finished with Claim first, so money is 30 before the later reward.
        Play.Run("key F", "wait 2", "click Claim", "hold");
        Play.OnFood(() => Play.Speed == 0, 30, keep: "Metal");

        Assert.False(Play.KnifeWhole);
        Assert.Equal("lose", Play.Sounds.Last().name);
        Assert.Null(Play.Panel);
        Play.Run("release", "wait 1");
        // The Lost panel appears only after a release and one second, not at the moment the knife
        // breaks.
        Assert.Equal("Lost", Play.Panel);

        Play.Run("click Revive");
        Assert.Equal(("Revive", 3f, true), (Play.Panel, Play.Speed, Play.KnifeWhole));
        // Revive restores speed 3 and a whole knife, with the trigger 4 units behind the player.
        Assert.Equal(-4, GameObject.Find("Trigger").transform.position.z - Play.Player.transform.position.z, 3);
        // After the level changes there must still be only one AdManager.
        Assert.Single(Object.FindObjectsOfType<AdManager>());
        Play.Run("click RewardFood");
        // 30 from the earlier Claim plus 250 from the rewarded video gives 280.
        Assert.Equal("280", Play.Text("Money"));
    }

    [Fact]
    public void NextLevel_ClaimClaimDoubleAndContinueGoOn_RetryReplays()
    {
        Play.Launch();
        Play.Run("key F", "wait 2", "click Claim");
        Assert.Equal(("关卡 2", "0", "x1", "30"), Hud);
        // Goals grow from 30 on level one to 40 on level two.
        Assert.All(Play.Goals, g => Assert.Equal(40, Play.Get<int>(g, "fillGoal")));

        Play.Run("key F", "wait 2", "click ClaimDouble");
        // ClaimDouble on level 2 pays 60, so 30 + 60 = 90.
        Assert.Equal(("关卡 3", "90"), (Play.Text("Level"), Play.Text("Money")));
        Play.Run("key F", "wait 2", "click Continue");
        ADManager.calls.Clear();
        // The log is cleared first, so the Contains check proves that Retry itself shows the
        // interstitial. Retry keeps level 4 and the money at 90.
        Play.Run("click Retry");
        Assert.Equal(("关卡 4", "90", 4), (Play.Text("Level"), Play.Text("Money"), PlayerPrefs.GetInt("level")));
        Assert.Contains("Insvideo", ADManager.calls);
    }

    [Fact]
    public void Wallet_RewardedVideosPay250_ARefusedPurchaseCostsNothing_AndMoneySurvivesARestart()
    {
        Play.Launch();
        Play.Run("click RewardFood", "click RewardKnife", "click RandomKnife");
        // Two rewards make 250 + 250 = 500, and the random knife then costs all of it, leaving 0.
        Assert.Equal("0", Play.Text("Money"));

        Play.Sounds.Clear();
        Play.Run("click RandomKnife");
        Assert.Equal(("0", "not enough money"), (Play.Text("Money"), Play.Sounds[0].name));
        // Only one of the two locked knives, Cleaver and Santoku, may stay locked: the refused
        // purchase must unlock nothing.
        Assert.Single(Play.Shop("KnifeShop").shopItems, Play.Locked);

        Play.Run("click RewardFood", "quit");
        Play.Relaunch();
        Assert.Equal("250", Play.Text("Money"));
    }

    [Fact]
    public void Shops_ListLockedSkins_RandomSkinUnlocks_AndAClickSelectsAndIsRemembered()
    {
        Play.Launch();
        Assert.Equal(new[] { "Meat", "Cucumber" }, Play.Shop("FoodShop").shopItems.Where(Play.Locked).Select(i => i.Skin.name));
        Assert.Equal(new[] { "Cleaver", "Santoku" }, Play.Shop("KnifeShop").shopItems.Where(Play.Locked).Select(i => i.Skin.name));
        // The selector starts on the first knife item.
        Assert.Equal(GameObject.Find("KnifeItems").transform.GetChild(0), Play.Get<Transform>(Play.Shop("KnifeShop"), "selector").parent);

        Play.Run("click RewardFood", "click RewardFood", "click RandomFood");
        // Exactly one of the two formerly locked foods must now be open, and Assets must list it
        // as unlocked.
        var food = Assert.Single(Play.Shop("FoodShop").shopItems, i => !Play.Locked(i) && (i.Skin.name == "Meat" || i.Skin.name == "Cucumber"));
        Assert.Contains(food.Skin, Assets.Instance.UnlockedFood);

        Play.Run("click RewardKnife", "click RewardKnife", "click RandomKnife");
        int knife = Play.Shop("KnifeShop").shopItems.FindIndex(i => i.Skin.name != "Default" && !Play.Locked(i));
        // FindIndex is zero-based, while the item names count from 1, hence knife + 1.
        Play.Run("click KnifeItem " + (knife + 1), "quit");
        Play.Relaunch();
        var selected = Play.Shop("KnifeShop").shopItems[knife];
        // After the restart the selector and the player's knife clone must both come from the
        // remembered item.
        Assert.Equal((selected.transform, selected.Skin.name + " Knife(Clone)"), (Play.Get<Transform>(Play.Shop("KnifeShop"), "selector").parent, Play.Player.GetComponentInChildren<Knife>().name));
        Assert.False(Play.Locked(Play.Shop("FoodShop").shopItems.Single(i => i.Skin.name == food.Skin.name)));
    }

    [Fact]
    public void Settings_HapticAndSoundsToggles_SetTheMixerAndSurviveARestart()
    {
        Play.Launch();
        var mixer = Play.Get<AudioMixer>(Settings.Instance, "mainMixer");
        // Defaults are haptic off, sounds on and mixer Volume at 0.
        Assert.Equal((false, true, true), (Settings.Instance.Haptic, GameObject.Find("Sounds").GetComponent<Toggle>().isOn, mixer.GetFloat("Volume", out float volume) && volume == 0));

        Play.Run("toggle Haptic", "toggle Sounds", "quit");
        Play.Relaunch();
        Assert.Equal((true, true, false), (Settings.Instance.Haptic, GameObject.Find("Haptic").GetComponent<Toggle>().isOn, GameObject.Find("Sounds").GetComponent<Toggle>().isOn));
        // With sounds off, the same mixer object must read -80 after the relaunch.
        Assert.True(mixer.GetFloat("Volume", out volume) && volume == -80);
    }

    [Fact]
    public void Sounds_EachButtonClickPlaysTheClick_AlsoAfterASceneReload()
    {
        Play.Launch();
        Play.Run("click FoodItem 1", "click RewardKnife");
        // A shop item and a reward button must each play "click" exactly once.
        Assert.Equal(new[] { "click", "click" }, Play.Sounds.Select(c => c.name));

        Play.Run("key F", "wait 2", "click Continue", "click RewardFood");
        // After the Continue reload a single click is expected, so the new scene's buttons must
        // neither lose nor double their click sound.
        Assert.Equal(new[] { "click" }, Play.Sounds.Select(c => c.name));
    }

    [Fact]
    public void Ads_PauseAndResumeReachTheSdk_ItCanHideTheAdButtons_EscapeClearsInterface_ExitGameQuitsAndSaves()
    {
        Play.Launch();
        ADManager.calls.Clear();
        Play.Run("pause", "resume");
        BrireVioAds.getInstance().BannerAds();
        // Pause and resume must reach the SDK as onPause and onResume. BannerAds is called
        // directly.
        Assert.Equal(new[] { "onPause", "onResume", "BannerAds" }, ADManager.calls);

        Play.Run("click RewardFood");
        // The SDK's message to the SuperADSDK object must remove all three ad buttons, so Find no
        // longer returns them.
        UnityPlayer.UnitySendMessage("SuperADSDK", "DisableADButton", "");
        Assert.All(new[] { "RewardFood", "RewardKnife", "Revive" }, name => Assert.Null(GameObject.Find(name)));

        Assert.Equal(1, PlayerPrefs.GetInt("Interface"));
        Play.Run("key Escape");
        // Escape must reset the Interface pref from 1 to 0.
        Assert.Equal(0, PlayerPrefs.GetInt("Interface"));
        Play.Run("click ExitGame");
        Assert.False(Engine.Running);
        // ExitGame stops the engine and saves prefs, so the file holds the 250 earned by
        // RewardFood.
        Assert.Contains("int\tmoney\t250", File.ReadAllLines(Play.Prefs));
    }
}
