/*
 * Drives the scenes through Host as a user would, by typing, pressing enter, touching and waiting,
 * then checks labels, scene names and preferences. PlayerPrefs sit in a static dictionary, so
 * their values outlive a test unless it clears them. SignInTests starts the in-memory portal once,
 * so its forms get real HTTP answers.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using ZenFulcrum.EmbeddedBrowser;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class MainSceneTests
{
    /// <summary>
    /// Returns the text of the Text component on the named object; it throws if the object or its
    /// Text is missing.
    /// </summary>
    internal static string Shown(string name) => GameObject.Find(name).GetComponent<Text>().text;

    [Fact]
    public void ShowNameShowsTheSavedUserAndDeletePrefsClearsIt()
    {
        // Set before Open because ShowName reads it in Start, which runs during Open's single
        // frame.
        PlayerPrefs.SetString("UserID", "13900000009");
        Host.Open("main");
        Assert.Equal("13900000009", Shown("text1"));
        Assert.Equal("13900000009", Shown("text2"));
        Host.Do("click DeletePrefs");
        // The labels keep their text after DeletePrefs; only reopening runs Start again, and Start
        // then reads the now empty preference.
        Host.Open("main");
        Assert.Equal("", Shown("text1"));
    }

    [Fact]
    public void FollowLabelSitsAtTheObjectsScreenPointPlusOffset()
    {
        Host.Open("main");
        GameObject.Find("Cube").transform.position = new Vector3(50, 70, 5);
        Host.Do("wait 0.125");
        // One frame moves the label: (50, 70) minus the camera's (-400, -300) is (450, 370), and
        // the offset adds 30 to y.
        Assert.Equal(new Vector3(450, 400, 0), GameObject.Find("FollowLabel").transform.position);
    }

    [Fact]
    public void MouseLabelFollowsTheMouseInTheCanvas()
    {
        Host.Open("main");
        Host.Do("mouse 500 350");
        // The mouse at (500, 350) minus the canvas at (400, 300).
        Assert.Equal(new Vector3(100, 50, 0), GameObject.Find("MouseLabel").transform.localPosition);
        Host.Do("mouse 10 20");
        Assert.Equal(new Vector3(-390, -280, 0), GameObject.Find("MouseLabel").transform.localPosition);
    }

    [Fact]
    public void RnrUserKeepsTheContextThatInitReturns()
    {
        Host.Open("main");
        var context = GameObject.Find("RNR_User").GetComponent<RNR_User>().owvlabContext;
        // The Init stub copies its arguments into the context, so this checks the values that
        // RNR_User passes.
        Assert.Equal(("http://market.example:8888/Market", "YOUR_APP_GUID", "YOUR_APP_KEY", "YOUR_ACCOUNT"),
            (context.marketUrl, context.appGuid, context.appKey, context.account));
    }
}

public class SignInTests
{
    static SignInTests()
    {
        Portal.Start();
    }

    static void Fill(string scene, params string[] fields)
    {
        Host.Open(scene);
        for (int i = 0; i < fields.Length; i += 2)
            Host.Do($"type {fields[i]} {fields[i + 1]}");
    }

    [Fact]
    public void PhoneLoginSavesTheUserAndLoadsScene1()
    {
        Fill("login", "phoneNumber", "13800000001", "passWordText", "alice123");
        Host.Do("enter");
        // A successful login shows up as a load of build index 1, which Host's levels maps to
        // main.
        Assert.Equal("main", Host.scene);
        Assert.Equal("13800000001", MainSceneTests.Shown("text1"));
        Fill("login", "phoneNumber", "13899999999", "passWordText", "alice123");
        Host.Do("click ClickLoginBut");
        Assert.Equal("账号不存在", MainSceneTests.Shown("tipText"));
    }

    [Fact]
    public void RegistrationSucceedsOnceForAnEmail()
    {
        // A fresh GUID email is new to the portal's in-memory account list on every run.
        string[] fields = { "teamID", "7", "jingSaiXuKe", "P-1", "teamXuKeID", "T-1", "userName", "carol", "emailNum", Guid.NewGuid() + "@example.com", "passWordNum", "pw" };
        Fill("register", fields);
        Host.Do("enter");
        Assert.Equal("注册成功", MainSceneTests.Shown("tipText"));
        Host.Do("enter");
        Assert.Equal("请重新输入", MainSceneTests.Shown("tipText"));
    }

    [Fact]
    public void EmailLoginSavesTheTokenAndLoadsScene1()
    {
        // Cleared so that a token left by an earlier test can't satisfy the final check.
        PlayerPrefs.DeleteAll();
        Fill("email", "emailNumber", "bob@example.com", "passWordText", "wrong");
        Host.Do("enter");
        Assert.Equal("登录有误请重新输入", MainSceneTests.Shown("tipText"));
        Fill("email", "emailNumber", "bob@example.com", "passWordText", "bob456");
        Host.Do("enter");
        Assert.Equal("main", Host.scene);
        // 32 lowercase hex digits, which is the portal's Guid in "N" format.
        Assert.Matches("^[0-9a-f]{32}$", PlayerPrefs.GetString("Token值"));
    }

    [Theory]
    [InlineData("login", "账号密码不能为空")]
    [InlineData("register", "输入框内不能为空")]
    [InlineData("email", "账号密码不能为空")]
    public void AnEmptyFieldShowsItsTipSendsNothingAndTheTipClearsAfter3Seconds(string scene, string tip)
    {
        Host.Open(scene);
        Host.Do("enter");
        Assert.Equal(tip, MainSceneTests.Shown("tipText"));
        // The 4 frames after enter plus 2 s make 2.5 s of game time, and the tip is still up. One
        // more second makes 3.5 s, and the tip is gone.
        Host.Do("wait 2");
        Assert.Equal(tip, MainSceneTests.Shown("tipText"));
        Host.Do("wait 1");
        Assert.Equal("", MainSceneTests.Shown("tipText"));
    }
}

public class BrowserWorldTests
{
    [Fact]
    public void CoinSpinsIsPickedUpAndTheMassiveCoinLoadsTheBrowseLevel()
    {
        Host.Open("demo");
        var vis = GameObject.Find("Coin").transform.Find("Vis");
        float before = Host.Spin(vis);
        Host.Do("wait 1");
        // wait 1 is 8 frames, so the coin's Vis should have turned 20° further about the up axis,
        // to 3 decimal places.
        Assert.Equal(before + 20, Host.Spin(vis), 3);
        Host.Do("touch Coin");
        Assert.Equal(1, GameObject.Find("Player").GetComponent<PlayerInventory>().coins);
        Assert.Null(GameObject.Find("Coin"));
        Host.Do("touch BigCoin");
        // Touching the massive coin ends in a load of browse, index 2.
        Assert.Equal("browse", Host.scene);
    }

    [Fact]
    public void TimedActionsRunInOrderAfterTheirDelaysOnlyOnce()
    {
        Host.Open("demo");
        Host.Do("touch Timer");
        // Only the 4 frames, half a second, have passed, which is short of the first 1 s delay.
        Assert.Equal("", MainSceneTests.Shown("Sign"));
        Host.Do("wait 1");
        Assert.Equal("the door opens. ", MainSceneTests.Shown("Sign"));
        Host.Do("wait 2");
        Assert.Equal("the door opens. the lights come on. ", MainSceneTests.Shown("Sign"));
        // Touching again and waiting 4 s adds nothing, because each action runs only once.
        Host.Do("touch Timer");
        Host.Do("wait 4");
        Assert.Equal("the door opens. the lights come on. ", MainSceneTests.Shown("Sign"));
    }

    [Fact]
    public void APopupSpawnsABallBrowser()
    {
        Host.Open("demo");
        Host.Do("touch BigCoin");
        Host.Do("popup");
        var ball = GameObject.Find("Sphere");
        Assert.NotNull(ball.GetComponent<Rigidbody>());
        Assert.Equal(new Vector3(0.5f, 0.5f, 0.5f), ball.transform.localScale);
        Assert.InRange(ball.transform.position.x, 0, 0.01f);
        Assert.InRange(ball.transform.position.y, 5, 5.01f);
        var browser = ball.GetComponent<Browser>();
        Assert.Equal((110, 110), (browser.width, browser.height));
        Assert.Null(browser.UIHandler);
    }

    [Fact]
    public void WhatHasNoPlayerInventoryIsIgnored()
    {
        Host.Open("demo");
        // None of these touches should act: after 4 s the coin remains, the scene is unchanged and
        // the sign is still empty.
        Host.Do("touch Coin Rock");
        Host.Do("touch BigCoin Rock");
        Host.Do("touch Timer Rock");
        Host.Do("wait 4");
        Assert.NotNull(GameObject.Find("Coin"));
        Assert.Equal("demo", Host.scene);
        Assert.Equal("", MainSceneTests.Shown("Sign"));
        Host.Do("touch Timer");
        Host.Do("wait 1");
        Assert.Equal("the door opens. ", MainSceneTests.Shown("Sign"));
    }
}
