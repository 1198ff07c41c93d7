using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the example host as a player would: its own folder for the saved progress, the scenes registered, the
/// "Shop" scene loaded and its tables fetched. Log lines are kept for the assertions.
/// </summary>
public abstract class HostTest : IDisposable
{
    protected readonly string dir = Path.Combine(Path.GetTempPath(), "train-test-" + Guid.NewGuid().ToString("N"));
    protected readonly List<string> log = new List<string>();

    protected HostTest()
    {
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", dir);
        EngineHost.Reset();
        EngineHost.Log = line => log.Add(line);
        UnityEngine.Random.InitState(7);
        Scenes.Register();
        SceneManager.LoadScene(0);
        Frames(10);
    }

    public void Dispose()
    {
        EngineHost.Reset();
        Directory.Delete(dir, true);
    }

    protected string Do(string command)
    {
        return Commands.Execute(command);
    }

    protected void Frames(int count)
    {
        Do("frames " + count);
    }

    protected static T Find<T>() where T : UnityEngine.Object
    {
        return UnityEngine.Object.FindObjectOfType<T>();
    }

    protected static string Text(string name)
    {
        return Commands.Find(name).GetComponent<UnityEngine.UI.Text>().text;
    }

    /// <summary>
    /// The progress written so far, as a restart of the program would find it.
    /// </summary>
    protected void Restart()
    {
        EngineHost.Reset();
        Scenes.Register();
        SceneManager.LoadScene(0);
        Frames(10);
    }

    /// <summary>
    /// Plays the scene from the menu and waits until Init has built the level and the train.
    /// </summary>
    protected void Play(string scene = "Game")
    {
        Do("click LoadingManager LoadSceneAsync " + scene);
        Frames(150);
    }

    /// <summary>
    /// Drives with the sliders until the train is past the given point of the main path, or the frames run out.
    /// </summary>
    protected void DriveTo(int point, float throttle = 1, int maxFrames = 6000)
    {
        Do("slider AccelerationSlider " + throttle);
        Do("slider BrakeSlider 0");
        for (int i = 0; i < maxFrames && InstanceManager.Instance.trainStart.currentIndex < point; i++)
        {
            EngineHost.RunFrame(Commands.FrameStep);
        }
    }

    /// <summary>
    /// Full brake until the train stands.
    /// </summary>
    protected void Stop()
    {
        Do("slider AccelerationSlider 0");
        Do("slider BrakeSlider 1");
        for (int i = 0; i < 3000 && TrainStastController.Instance.status.speed > 0; i++)
        {
            EngineHost.RunFrame(Commands.FrameStep);
        }
        Frames(2);
    }
}
