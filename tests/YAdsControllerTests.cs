/*
 * Drives YAdsController through the stub engine and Android side, then checks what they print and
 * what it stores. Tests send messages to one shared scene object, set the environment variables
 * that the stub activity reads, move the static clock, and read captured standard output and
 * error, where the stub activity prints each request. xUnit builds a fresh instance for each test,
 * so the constructor gives every test its own writers. Static fields, pending Invokes and the
 * clock carry over from test to test, so each test first sets the values it depends on.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// The tests share static fields, the scene's object and standard output.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class YAdsControllerTests
{
    // The scene's object, made as example/ makes it.
    static readonly GameObject scene = MakeScene("AndroidCallUnity");
    static readonly string[] rateFields = { "winlost_instertRate", "pause_instertRate", "mainpanel_intsertRate", "drivebtn_InsertRate", "ingame_fullRate", "shop_fullRate", "winlost_fullRate" };
    /// <summary>
    /// Standard output receives the stub activity's requests and Debug.Log; standard error receives
    /// Debug.LogError.
    /// </summary>
    readonly StringWriter output = new StringWriter();
    readonly StringWriter errors = new StringWriter();

    public YAdsControllerTests()
    {
        Console.SetOut(output);
        Console.SetError(errors);
        // Clears any reward action an earlier test left behind, so it cannot run or be counted
        // here.
        YAdsController.action = null;
    }

    /// <summary>
    /// The name matters: UnitySendMessage finds its target by name, so only an object named
    /// AndroidCallUnity hears the Android side's answers.
    /// </summary>
    static GameObject MakeScene(string name)
    {
        GameObject gameObject = new GameObject(name);
        gameObject.AddComponent<YAdsController>();
        gameObject.AddComponent<Test>();
        return gameObject;
    }

    /// <summary>
    /// Gives every other rate field one value and the field under test another. For example,
    /// SetRates(100, field, 0) lets every other gate pass, so a request that still appears must
    /// have been gated by some other field.
    /// </summary>
    static void SetRates(int others, string field, int rate)
    {
        foreach (string other in rateFields)
        {
            typeof(YAdsController).GetField(other).SetValue(null, others);
        }
        typeof(YAdsController).GetField(field).SetValue(null, rate);
    }

    [Fact]
    public void StartShowsTopBannerAndLoadsConfigFiveSecondsLater()
    {
        Environment.SetEnvironmentVariable("AD_CONTROL", "7,3,1,1,1,1,1,1,1,1,1");
        YAdsController.gold_video = 0;
        scene.SendMessage("Start");
        Assert.Contains("yyy YAdsController  AndroidCallUnity", errors.ToString());
        Assert.True(scene.keptAcrossSceneLoads);
        Assert.Contains("showBannerAD TOP", output.ToString());
        // Four seconds is not enough, so the config must not be loaded yet; the next second makes
        // the Invoke's due time less than or equal to now.
        Time.Advance(4f);
        Assert.Equal(0, YAdsController.gold_video);
        Time.Advance(1f);
        Assert.Equal(7, YAdsController.gold_video);
    }

    [Fact]
    public void StartKeepsItsObjectOnlyWhenAndroidCallUnityExists()
    {
        GameObject other = MakeScene("Other");
        scene.name = "Renamed";
        try
        {
            other.SendMessage("Start");
        }
        finally
        {
            scene.name = "AndroidCallUnity";
            // Runs whatever Start scheduled, so it cannot fire during a later test's Advance.
            Time.Advance(5f);
        }
        Assert.False(other.keptAcrossSceneLoads);
    }

    [Fact]
    public void GetOpenReadsEachIndexAndScalesTimesBy60()
    {
        // Expected mapping: index 0 goes to both gold fields, index 1 gives time_video as
        // 3×60=180, indices 2–4 are the three insert rates, indices 5 and 6 give 2×60 and 4×60,
        // and indices 7–10 are the remaining four rates.
        Environment.SetEnvironmentVariable("AD_CONTROL", "1000,3,10,11,12,2,4,20,21,22,23");
        scene.SendMessage("GetOpen");
        Assert.Equal((1000, 1000, 180f), (YAdsController.gold_video, YAdsController.rewardgoldcount, YAdsController.time_video));
        Assert.Equal((10, 11, 12, 120f, 240f), (YAdsController.winlost_instertRate, YAdsController.pause_instertRate, YAdsController.mainpanel_intsertRate, YAdsController.time_intsert, YAdsController.time_full));
        Assert.Equal((20, 21, 22, 23), (YAdsController.ingame_fullRate, YAdsController.shop_fullRate, YAdsController.winlost_fullRate, YAdsController.drivebtn_InsertRate));
    }

    [Fact]
    public void GetOpenWithAShortArrayLogsAndKeepsTheFieldsItHadNotReached()
    {
        YAdsController.winlost_instertRate = 5;
        // Only indices 0 and 1 exist, so reading stops at index 2 and winlost_instertRate keeps
        // its 5.
        Environment.SetEnvironmentVariable("AD_CONTROL", "9,2");
        scene.SendMessage("GetOpen");
        Assert.Equal((9, 120f, 5), (YAdsController.gold_video, YAdsController.time_video, YAdsController.winlost_instertRate));
        Assert.Contains("后台配置数据解析错误=", output.ToString());
    }

    [Fact]
    public void BannerButtonAndCloseBannerReachTheActivity()
    {
        scene.SendMessage("ShowBannerClick");
        YAdsController.CloseBanner();
        Assert.Contains("showBannerAD TOP" + Environment.NewLine + "YAdsController CloseBanner" + Environment.NewLine + "closeBannerAD", output.ToString());
    }

    [Theory]
    [InlineData("ShowInsert", 1, "winlost_instertRate", "showInteractionAD 1 win")]
    [InlineData("ShowInsert", 2, "pause_instertRate", "showInteractionAD 2 win")]
    [InlineData("ShowInsert", 4, "mainpanel_intsertRate", "showInteractionAD 4 win")]
    [InlineData("ShowInsert", 3, "drivebtn_InsertRate", "showInteractionAD 3 win")]
    [InlineData("ShowFullVideo", 2, "ingame_fullRate", "showFullRewardVideo")]
    [InlineData("ShowFullVideo", 3, "shop_fullRate", "showFullRewardVideo")]
    [InlineData("ShowFullVideo", 4, "winlost_fullRate", "showFullRewardVideo")]
    public void GatedTypesPassOnlyOnTheRateOfTheirOwnField(string show, int type, string field, string request)
    {
        SetRates(100, field, 0);
        // Called by reflection on the static method, with the type and the description "win".
        typeof(YAdsController).GetMethod(show).Invoke(null, new object[] { type, "win" });
        Assert.DoesNotContain(request, output.ToString());
        SetRates(0, field, 100);
        typeof(YAdsController).GetMethod(show).Invoke(null, new object[] { type, "win" });
        Assert.Contains(request, output.ToString());
    }

    [Fact]
    public void UngatedTypesAlwaysReachTheActivity()
    {
        // Every rate is 0, so these requests prove that type 0 is not gated. Receive binds only
        // instance methods, so these messages reach instance methods of the scene's components.
        SetRates(0, "drivebtn_InsertRate", 0);
        scene.SendMessage("ShowInsert");
        scene.SendMessage("ShowFullVideo");
        Assert.Contains("showInteractionAD 0 Test_Insert", output.ToString());
        Assert.Contains("showFullRewardVideo", output.ToString());
    }

    [Fact]
    public void RewardVideoRunsTheActionOnceThroughTheCallback()
    {
        int rewards = 0;
        YAdsController.action = () => rewards++;
        scene.SendMessage("ShowRewardVideo");
        // The stub activity already answers REWARD_VIDEO during the request. Across both results
        // the action must run exactly once and then be cleared.
        scene.SendMessage("AndroidSdkResult", "success");
        Assert.Contains("showRewardVideo 0 Test_video", output.ToString());
        Assert.Equal(1, rewards);
        Assert.Null(YAdsController.action);
    }

    [Fact]
    public void AnotherResultRunsNothing()
    {
        int rewards = 0;
        YAdsController.action = () => rewards++;
        scene.SendMessage("AndroidSdkResult", "closed");
        YAdsController.Pay();
        Assert.Equal(0, rewards);
        Assert.Contains("Pay", output.ToString());
    }

    [Fact]
    public void ToastExitAndPackageNameReachTheActivity()
    {
        Environment.SetEnvironmentVariable("PACKAGE_NAME", "com.example.game");
        YAdsController.ShowToast("hi");
        YAdsController.Exit();
        Assert.Equal("com.example.game", YAdsController.GetPackageName());
        Assert.Contains("ShowToast hi", output.ToString());
        Assert.Contains("logout", output.ToString());
    }

    [Fact]
    public void RateOf0NeverPassesAnd100AlwaysDoes()
    {
        // Each end is checked over many calls, since one call that happened to pass would prove
        // little.
        for (int draw = 0; draw < 1000; draw++)
        {
            Assert.False(YAdsController.Rate(0));
            Assert.True(YAdsController.Rate(100));
        }
    }

    [Fact]
    public void GameobjectPathRunsFromTheRootDown()
    {
        // Builds the chain Button → Panel → Canvas through parent links; the expected path runs
        // from the root down, joined with slashes.
        Transform button = new GameObject("Button").transform;
        button.parent = new GameObject("Panel").transform;
        button.parent.parent = new GameObject("Canvas").transform;
        Assert.Equal("Canvas/Panel/Button", YAdsController.GetGameobjectPath(button));
    }
}
