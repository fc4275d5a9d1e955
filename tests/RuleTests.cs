/*
 * Checks game rules by launching with fresh prefs, setting manager state directly or sending
 * player commands through Play, then reading managers, screen text and saved prefs. Tests run one
 * after another because the engine is one per process.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules, branches and error paths that the jobs rest on, a group a part.</summary>
public class RuleTests
{
    /// <summary>
    /// Writes Combo through reflection, so a test can set a combo without slicing to build it up.
    /// </summary>
    static void SetCombo(int combo) => typeof(ScoreManager).GetProperty("Combo").SetValue(ScoreManager.Instance, combo);

    [Fact]
    public void Score_AddsTheComboBonus_AndBestScoreIsSavedOnlyWhenBeaten()
    {
        // Each prefs line is tab-separated as type, key and value.
        Play.Launch(prefs: "int\tbestScore\t50\n");
        ScoreManager.Instance.Score = 10;
        SetCombo(3);
        // Score is 10 and combo 3, so 13 is assigned, yet 15 is read back: the Score setter adds
        // more on top.
        ScoreManager.Instance.Score += ScoreManager.Instance.Combo;
        Assert.Equal(15, ScoreManager.Instance.Score);
        Assert.Equal((50, 50), (ScoreManager.Instance.BestScore, PlayerPrefs.GetInt("bestScore")));

        // 60 beats the saved 50, so both the best score and the pref become 62.
        ScoreManager.Instance.Score = 60;
        Assert.Equal((62, 62), (ScoreManager.Instance.BestScore, PlayerPrefs.GetInt("bestScore")));
    }

    [Fact]
    public void Combo_StaysAtX5WhileSlicing_ThenDrainsAStepEvery2sDownToX1()
    {
        Play.Launch();
        // Fifty points 0.4 s apart keep the combo at x5 with Rage on.
        for (int i = 0; i < 50; i++)
        {
            ScoreManager.Instance.Score++;
            Play.Run("wait 0.4");
        }
        Assert.Equal(("x5", true), (Play.Text("Combo"), ScoreManager.Instance.Rage));

        // Two seconds without slicing drop one step and end Rage; ten more seconds bottom out at
        // x1.
        Play.Run("release", "wait 2.1");
        Assert.Equal(("x4", false), (Play.Text("Combo"), ScoreManager.Instance.Rage));
        Play.Run("wait 10");
        Assert.Equal("x1", Play.Text("Combo"));
    }

    [Fact]
    public void Goals_AreClampedTo160_AndAPointFillsTheFirstNotFullGoalOfItsFood()
    {
        Play.Launch(prefs: "int\tlevel\t15\n");
        Assert.All(Play.Goals, g => Assert.Equal(160, Play.Get<int>(g, "fillGoal")));

        var bread = (SliceableData)Assets.Instance.FoodArray[0];
        var cheese = (SliceableData)Assets.Instance.FoodArray[1];
        // Goals 0 and 1 both take bread, so the third bread point spills into goal 1: [2, 1, 1].
        Play.Goals[0].SetAimData(bread, 2);
        Play.Goals[1].SetAimData(bread, 2);
        Play.Goals[2].SetAimData(cheese, 2);
        for (int i = 0; i < 3; i++) LevelAim.Instance.AddPoints(bread);
        LevelAim.Instance.AddPoints(cheese);
        Assert.Equal(new[] { 2, 1, 1 }, Play.Goals.Select(g => g.Points));
        Assert.Equal((true, false), (Play.Goals[0].IsFull, Play.Goals[1].IsFull));
    }

    [Fact]
    public void Haptics_WhenOffASliceDoesNotVibrate()
    {
        Play.Launch();
        Play.Run("hold");
        // With empty prefs, the test expects a scoring slice to leave Vibration.count at zero.
        Play.Until(() => Play.Text("Score") != "0", 3);
        Assert.Equal(0, Vibration.count);
    }

    [Fact]
    public void RandomSkin_WithNothingLockedTakesNoMoney()
    {
        Play.Launch();
        for (int i = 0; i < 4; i++) Play.Run("click RewardKnife");
        Play.Run("click RandomKnife", "click RandomKnife", "click RewardKnife", "click RewardKnife");
        Assert.DoesNotContain(Play.Shop("KnifeShop").shopItems, Play.Locked);

        Play.Run("click RandomKnife");
        // Money is still 500 after this click, so nothing was charged.
        Assert.Equal("500", Play.Text("Money"));
    }

    [Fact]
    public void Singleton_ASecondInstanceLeavesInstanceToTheFirstEvenWhenDestroyed()
    {
        Play.Launch();
        var first = LevelAim.Instance;
        var second = new GameObject("Second LevelAim");
        second.AddComponent<LevelAim>();
        Assert.Same(first, LevelAim.Instance);

        Object.Destroy(second);
        // Destroy takes effect only after a frame, so the wait lets it happen.
        Play.Run("wait 0.02");
        Assert.Same(first, LevelAim.Instance);
    }

    [Fact]
    public void RewardedVideo_PaysByAdTypes_AndReviveRevives()
    {
        Play.Launch();
        // Money adds up: 250, then 500, then 560.
        foreach (var (adTypes, money) in new[] { ("Food", 250), ("Knife", 500), ("ClaimDouble", 560) })
        {
            AdManager.instance.AdTypes = adTypes;
            AdManager.instance.video();
            Assert.Equal(money, Wallet.Instance.Money);
        }

        AdManager.instance.AdTypes = "Revive";
        AdManager.instance.video();
        // Revive only sets the panel trigger; money stays 560.
        Assert.Equal(("Revive", 560), (Play.Panel, Wallet.Instance.Money));
    }
}
