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
        Run("wait 0.1");
        Assert.Equal(first, new[] { typeof(GameSettings), typeof(AndroidUtil), typeof(Com_Audio) }
            .Select(t => Assert.Single(UnityEngine.Object.FindObjectsOfType(t))));
        Assert.Same(first[0], GameSettings.instance);
        Assert.Same(first[2], Com_Audio.Instance);
    }
}
