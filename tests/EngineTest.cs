using UnityEngine;
using Xunit;

// The engine stand-in is static, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class EngineTest
{
    protected static readonly AndroidJavaObject activity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");

    protected EngineTest()
    {
        PlayerLoop.Reset();
        activity.calls.Clear();
    }

    protected static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();
}
