using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using Xunit;

public class StartTests : World
{
    [Fact]
    public void ButtonToSignalReachesListenerThroughTheUI()
    {
        int heard = 0;
        Singleton<Dispather>.GetInstance().Signal.AddListener(Signal.MM_Shop, () => heard++);
        GameObject canvas = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas));
        GameObject go = new GameObject("ShopButton", typeof(RectTransform));
        go.transform.SetParent(canvas.transform);
        ButtonToSignal sender = Scenes.Set(go.AddComponent<ButtonToSignal>(), "_signals", new List<Signal> { Signal.MM_Shop });
        go.AddComponent<Button>().onClick.AddListener(sender.ButtonPress);

        Assert.Contains("clicked ShopButton", Do("click ShopButton"));
        Assert.Equal(1, heard);
    }

    [Fact]
    public void TimeControllerPausesAndRestoresTime()
    {
        AudioMixer mixer = new AudioMixer();
        TimeController time = Singleton<TimeController>.GetInstance();
        time.Master = mixer;

        time.SetTimeScale(0f);
        float before = Time.time;
        Do("wait 1");
        Assert.Equal(before, Time.time);
        mixer.GetFloat("Pitch", out float pitch);
        Assert.Equal(0f, pitch);

        time.SetTimeScale(1f);
        Do("wait 1");
        Assert.True(Time.time > before + 0.9f);
    }

    [Fact]
    public void SingletonSendsInitOnAwakeOnce()
    {
        FileLogger logger = Singleton<FileLogger>.GetInstance();
        Assert.Same(logger, Singleton<FileLogger>.GetInstance());
        Debug.Log("one line");
        Object.DestroyImmediate(logger.gameObject);

        string log = System.IO.File.ReadAllText(Application.persistentDataPath + "/Log.csv");
        Assert.Single(System.Text.RegularExpressions.Regex.Matches(log, "one line"));
    }
}
