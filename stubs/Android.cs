// Stand-in for Unity's bridge to Android Java (AndroidJavaClass, AndroidJavaObject) and for the Java classes that
// src/ reaches through it: the Unity player's activity and the ad SDK's ADManager. No ad network is reached: a
// rewarded video completes at once and the SDK messages its listener object; the other calls are logged and kept.
using System;
using System.Collections.Generic;
using System.Linq;
using com.unity3d.player;
using UnityEngine;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        readonly object target;
        readonly Type type;

        internal AndroidJavaObject(object target, Type type) { this.target = target; this.type = type; }

        public T GetStatic<T>(string fieldName) => Wrap<T>(type.GetField(fieldName).GetValue(null));
        public T CallStatic<T>(string methodName, params object[] args) => Wrap<T>(Invoke(null, methodName, args));
        public void Call(string methodName, params object[] args) => Invoke(target, methodName, args);
        public void Dispose() { }

        object Invoke(object on, string methodName, object[] args) =>
            type.GetMethod(methodName).Invoke(on, args.Select(a => a is AndroidJavaObject java ? java.target : a).ToArray());

        static T Wrap<T>(object value) => (T)(object)new AndroidJavaObject(value, value.GetType());
    }

    /// <summary>A Java class, found by its Java name among the stand-ins below.</summary>
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(null, Type.GetType(className, true)) { }
    }
}

namespace com.unity3d.player
{
    public class UnityPlayer
    {
        public static readonly object currentActivity = new object();

        /// <summary>How Java code messages a scene object by name.</summary>
        public static void UnitySendMessage(string gameObjectName, string methodName, string message) =>
            GameObject.Find(gameObjectName)?.SendMessage(methodName);
    }
}

namespace com.brirevio.ad
{
    public class ADManager
    {
        static readonly ADManager instance = new ADManager();

        /// <summary>What the game asked of the SDK, in order (init, setListener NAME, video, Insvideo, BannerAds, onPause, onResume).</summary>
        public static readonly List<string> calls = new List<string>();

        string listener;

        public static ADManager getInstance() => instance;

        public void initWithUnity(object activity) => Called("init");
        public void setListener(object activity, string gameObject) { listener = gameObject; Called("setListener " + gameObject); }
        public void Insvideo(object activity) => Called("Insvideo");
        public void BannerAds(object activity) => Called("BannerAds");
        public void onPause(object activity) => Called("onPause");
        public void onResume(object activity) => Called("onResume");

        /// <summary>Plays a rewarded video to its end, then tells the listener object.</summary>
        public void video(object activity)
        {
            Called("video");
            UnityPlayer.UnitySendMessage(listener, "VideoAdsCallBack", "");
        }

        static void Called(string call)
        {
            calls.Add(call);
            Debug.Log("[ad SDK] " + call);
        }
    }
}
