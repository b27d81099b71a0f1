using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class BridgeTests : EngineTest
{
    static UIData Bridge()
    {
        UIData bridge = new GameObject("UIData").AddComponent<UIData>();
        PlayerLoop.Frame();
        return bridge;
    }

    [Fact]
    public void OneBridgeSurvivesSceneLoadsAndASecondDestroysItself()
    {
        var made = new List<UIData>();
        SceneManager.scenesInBuild = new Action[] { () => made.Add(new GameObject("UIData").AddComponent<UIData>()) };
        UIData.s_jo = null;
        for (int load = 0; load < 2; load++)
        {
            SceneManager.LoadScene(0);
            PlayerLoop.Run(0.04f);
        }
        Assert.True(made[0] == UIData._Instance && made[0] != null);
        Assert.True(made[1] == null);
        Assert.Same(activity, UIData.s_jo);
    }

    [Fact]
    public void AdsAndCallsReachTheActivity()
    {
        UIData bridge = Bridge();
        bridge.ShowAd();
        bridge.ShowAdXX();
        bridge.ShowAdZS();
        bridge.ShowAdBN();
        bridge.hideAdBN();
        bridge.UnityStar();
        bridge.QuitGame();
        Assert.Equal(new[] { "showAdInGame", "showVideoInGame", "exitGame 2", "showBannerInGame", "hideBannerInGame", "JavaStar", "QuitGame" }, activity.calls);
    }

    [Fact]
    public void BannerCallsAreSkippedWhenUnconnected()
    {
        UIData bridge = new GameObject("UIData").AddComponent<UIData>();
        UIData.s_jo = null;
        bridge.ShowAdBN();
        bridge.hideAdBN();
        Assert.Empty(activity.calls);
    }

    [Fact]
    public void SwitchPayParsesTheActivitysValue()
    {
        UIData bridge = Bridge();
        bridge.SwitchPay("3");
        Assert.Equal(3, bridge.Switch);
    }

    [Fact]
    public void IsNewDayOnlyOnTheFirstCallOfADate()
    {
        Assert.True(UIData.isNewDay());
        Assert.False(UIData.isNewDay());
        Assert.Contains(DateTime.Now.ToLongDateString(), PlayerPrefs.GetString("AllDay"));
    }

    [Fact]
    public void ProbabilityIsADrawFromOneToAHundredBelowN()
    {
        UIData bridge = Bridge();
        for (int i = 0; i < 300; i++)
        {
            Assert.True(bridge.Probability(101));
            Assert.False(bridge.Probability(1));
        }
    }
}
