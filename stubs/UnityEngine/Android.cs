/*
 * Stand-in for the Android bridge and the game's Android activity, where the ad and billing
 * services sit; they are not rebuilt. Each call is written to the console and kept in calls.
 * A purchase is never paid: startbuy answers unpaid and never calls back.
 */
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        public readonly List<string> calls = new List<string>();

        public void CallStatic(string methodName, params object[] args)
        {
            string call = string.Join(" ", args.Prepend(methodName));
            calls.Add(call);
            Debug.Log("[activity] " + call);
            if (methodName == "startbuy")
            {
                Debug.Log("[activity] purchase of " + args[0] + " not paid");
            }
        }

        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        static readonly AndroidJavaObject currentActivity = new AndroidJavaObject();
        readonly string className;

        public AndroidJavaClass(string className) => this.className = className;

        public T GetStatic<T>(string fieldName)
        {
            return className == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity" ? (T)(object)currentActivity : default;
        }
    }
}
