/*
 * Base class for the xUnit test classes. It captures standard error into log, resets the static
 * flags HoseControl.emit, M1_GameManager.activeSceneName and AndroidUtil._isAudit, then calls
 * Scenes.Start. Helpers run Player commands, find objects by type or tag, and compare positions.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the example as a fresh process would: statics reset, Home loaded, the log kept.
/// </summary>
public abstract class GameTest
{
    protected readonly StringWriter log = new StringWriter();

    protected GameTest()
    {
        Console.SetError(log);
        HoseControl.emit = false;
        M1_GameManager.activeSceneName = null;
        Assets.Scripts.Commom.AndroidUtil._isAudit = true;
        Scenes.Start();
    }

    protected static string Run(params string[] commands)
    {
        string status = null;
        // Only the status of the last command is returned.
        foreach (var command in commands) status = Player.Run(command);
        return status;
    }

    protected static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();

    protected static int Count(string tag) => GameObject.FindGameObjectsWithTag(tag).Length;

    protected static Vector3 BallPosition => GameObject.FindGameObjectWithTag("Player").transform.position;

    protected static string Scene => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;

    /// <summary>
    /// Passes when the distance is under 0.05, as for (1,0,0) against (1,0.04,0).
    /// </summary>
    protected static void Near(Vector3 expected, Vector3 actual) =>
        Assert.True((expected - actual).magnitude < 0.05f, $"expected {expected}, was {actual}");
}
