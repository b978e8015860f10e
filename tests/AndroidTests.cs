/*
 * xUnit tests of the AndroidUtil bridge as it runs off Android. Each test starts from the fresh
 * Home scene that GameTest builds. It then drives the rating prompt, result ads, rewarded-video
 * callbacks, banner timing and logging, either directly or through frames. Checks read dialog
 * activity, the AdType values raised on _eventInterface, and the text that calls write to the
 * captured log. Dialog builds a rating dialog hierarchy with Yes and No buttons, and Shown and
 * Click reach into it by path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Assets.Scripts.Commom;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class AndroidTests : GameTest
{
    [Fact]
    public void HomeLoadedAgainKeepsTheFirstSettingsBridgeAndAudio()
    {
        var first = new UnityEngine.Object[] { GameSettings.instance, Find<AndroidUtil>(), Com_Audio.Instance };
        Run("mode1", "wait 0.1");
        SceneManager.LoadScene("Home");
        // SceneManager.LoadScene only takes effect at the end of a frame, so the short wait is
        // what actually reloads Home.
        Run("wait 0.1");
        // Assert.Single fails unless exactly one object is found, and Assert.Equal compares
        // element by element with Equals, which is reference identity for engine objects.
        Assert.Equal(first, new[] { typeof(GameSettings), typeof(AndroidUtil), typeof(Com_Audio) }
            .Select(t => Assert.Single(UnityEngine.Object.FindObjectsOfType(t))));
        Assert.Same(first[0], GameSettings.instance);
        Assert.Same(first[2], Com_Audio.Instance);
    }

    /// <summary>
    /// Looked up anew on each use with FindObjectOfType, so it always reaches the AndroidUtil that
    /// is live now.
    /// </summary>
    static AndroidUtil Util => Find<AndroidUtil>();

    // A rating dialog as its caller hands it in; nested puts it all under one more "Comment".
    static GameObject Dialog(bool nested = false)
    {
        // Made outside a scene build, these objects never join the world list, so they get no
        // Awake, no Find matches, and live only through the returned reference.
        var root = new GameObject("Dialog");
        var parent = root;
        if (nested)
        {
            parent = new GameObject("Comment");
            parent.transform.SetParent(root.transform);
        }
        new GameObject("Mask").transform.SetParent(parent.transform);
        var comment = new GameObject("Comment");
        comment.transform.SetParent(parent.transform);
        foreach (var name in new[] { "Yes", "No" })
        {
            var button = new GameObject(name);
            button.AddComponent<Button>();
            button.transform.SetParent(comment.transform);
        }
        // The dialog starts hidden so a test can tell whether the code under test showed it.
        root.SetActive(false);
        return root;
    }

    /// <summary>
    /// Both the dialog and its mask must be active; a wrong path makes Find return null and the
    /// test fail with an exception.
    /// </summary>
    static bool Shown(GameObject dialog, string mask = "Mask") => dialog.activeSelf && dialog.transform.Find(mask).gameObject.activeSelf;

    /// <summary>
    /// Calls the button's listeners directly, with no pointer event or UI raycast involved.
    /// </summary>
    static void Click(GameObject dialog, string button) => dialog.transform.Find(button).GetComponent<Button>().onClick.Invoke();

    [Fact]
    public void ResultAdShowsTheRatePromptOnTheFifthEighthAndEveryThirdCallAtMostFiveTimes()
    {
        var dialog = Dialog();
        var shown = new List<int>();
        for (int call = 1; call <= 30; call++)
        {
            // Hiding the dialog before each call means activeSelf afterwards reflects only this
            // call.
            dialog.SetActive(false);
            Util.showResultAd(dialog.transform, true, 0);
            if (dialog.activeSelf) shown.Add(call);
        }
        // The fifth call shows the prompt, then every third call after it: 5, 8, 11, 14, 17. A
        // sixth showing at call 20 is not expected.
        Assert.Equal(new[] { 5, 8, 11, 14, 17 }, shown);
    }

    [Fact]
    public void RatePromptNoOnlyHidesItYesRatesAndRetiresIt()
    {
        var raised = new List<AdType>();
        Util._eventInterface += raised.Add;
        var first = Dialog();
        // Only the fifth call shows the prompt and returns true.
        Assert.Equal(new[] { false, false, false, false, true }, Enumerable.Range(0, 5).Select(_ => Util.ShowRate(first.transform)).ToArray());
        Assert.True(Shown(first));
        Click(first, "Comment/No");
        Assert.False(first.activeSelf || first.transform.Find("Mask").gameObject.activeSelf);
        // No hides the dialog and its mask but raises no event.
        Assert.Empty(raised);

        // The same dialog is reused, so the counting goes on from the five calls above; the third
        // further call is the eighth overall.
        var second = first;
        Assert.Equal(new[] { false, false, true }, Enumerable.Range(0, 3).Select(_ => Util.ShowRate(second.transform)).ToArray());
        Click(second, "Comment/Yes");
        Assert.False(second.activeSelf);
        Assert.Equal(new[] { AdType.Active_showRate }, raised);
        // Counting regex matches checks that the rate action was logged exactly once, not merely
        // that it appears.
        Assert.Single(System.Text.RegularExpressions.Regex.Matches(log.ToString(), "actionCode:" + AndroidUtil.ACTION_RATE));
        // After Yes, ShowRate never shows the prompt again.
        Assert.DoesNotContain(true, Enumerable.Range(0, 20).Select(_ => Util.ShowRate(second.transform)).ToArray());

        var direct = Dialog(true);
        // showResultAdDirectly shows the nested prompt at once; its mask sits at Comment/Mask.
        Util.showResultAdDirectly(direct.transform, false, 0);
        Assert.True(Shown(direct, "Comment/Mask"));
        Click(direct, "Comment/Comment/No");
        Assert.False(direct.activeSelf || direct.transform.Find("Comment/Mask").gameObject.activeSelf);
        Assert.Single(raised);
        // Even after Yes retired ShowRate, the direct path still shows the prompt, and its Yes
        // raises the event a second time.
        Util.showResultAdDirectly(direct.transform, true, 0);
        Click(direct, "Comment/Comment/Yes");
        Assert.False(Shown(direct, "Comment/Mask"));
        Assert.Equal(2, raised.Count);
    }

    [Fact]
    public void RewardedVideoSucceedsOnlyOnTheExactAnswerAndCallsBackOnce()
    {
        int success = 0, failure = 0;
        var watch = new WatchingVedio(() => failure++, () => success++);
        AndroidUtil.callPay(AndroidUtil.ACTION_AD_WATCH, watch);
        // Off Android, callPay answers at once, with one failure callback.
        Assert.Equal((0, 1), (success, failure));

        // On Android callPay leaves the request for the answer that comes later.
        var pending = typeof(AndroidUtil).GetField("_mWatchi", BindingFlags.NonPublic | BindingFlags.Static);
        // Setting the private field recreates a pending request.
        pending.SetValue(null, watch);
        // An answer with a space after the comma counts as a failure.
        Util.ReceiverResult("{\"code\":2200, \"flag\":1}");
        Assert.Equal((0, 2), (success, failure));
        pending.SetValue(null, watch);
        Util.ReceiverResult("{\"code\":2200,\"flag\":1}");
        // The exact text succeeds once; the repeated answer changes neither count, so the request
        // is used up.
        Util.ReceiverResult("{\"code\":2200,\"flag\":1}");
        Assert.Equal((1, 2), (success, failure));
    }

    [Fact]
    public void BannerIsAskedForFourPointThreeSecondsAfterStartOutsideAudit()
    {
        AndroidUtil._isAudit = false;
        // Scenes.Start runs again so start-up happens with _isAudit false; the constructor ran it
        // with the flag set.
        Scenes.Start();
        string banner = "actionCode:" + AndroidUtil.ACTION_BANNER_SHOW;
        // The banner request is expected between 4.2 and 4.4 seconds of frame time.
        Run("wait 4.2");
        Assert.DoesNotContain(banner, log.ToString());
        Run("wait 0.2");
        Assert.Contains(banner, log.ToString());
    }

    [Fact]
    public void OffAndroidCallsLogAndRemoteConfigGivesDefaults()
    {
        // Remote config getters return the defaults passed in.
        Assert.Equal(7, AndroidUtil.getIntValue("rate_index", 7));
        Assert.False(AndroidUtil.getBoolValue("isShowRate", false));
        Assert.Equal("none", AndroidUtil.getStringValue("key", "none"));
        AndroidUtil.callAndroid(AndroidUtil.ACTION_EXIT);
        AndroidUtil.showPauseAd();
        AndroidUtil.Vibrate(100);
        Assert.Contains("actionCode:" + AndroidUtil.ACTION_EXIT, log.ToString());
        Assert.Contains("showPauseAd:False", log.ToString());
        // Off Android, calls only write log lines and never reach the Java bridge.
        Assert.DoesNotContain("AndroidJavaObject", log.ToString());
    }
}
