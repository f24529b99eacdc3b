// Stand-in for Unity's Android Java bridge (AndroidJavaObject, AndroidJavaClass, AndroidJavaProxy): there is no Java VM, so fields and calls give default values or null; the channel SDK logs each call and answers through its listener: a payment as failed, an ad as loaded, then shown (rewarded) and closed.
using System;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        private readonly string className;
        private readonly object[] args;
        private bool adLoaded;

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            this.args = args ?? new object[0];
        }

        public void Call(string methodName, params object[] args)
        {
            Answer(methodName);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            Answer(methodName);
            if (methodName == "IsLoaded" && typeof(T) == typeof(bool))
                return (T)(object)adLoaded;
            return default(T);
        }

        public IntPtr GetRawObject()
        {
            return IntPtr.Zero;
        }

        // The channel SDK (com.ykg.channelSDK, com.ykg.channelAds) answers on the listener it was built with: a payment unpaid; an ad loads, and shows to its end and closes.
        private void Answer(string methodName)
        {
            if (className.StartsWith("com.ykg."))
                Debug.Log("Java " + className + "." + methodName);
            if (className == "com.ykg.channelSDK.Android.ChannelControl" && methodName.StartsWith("InitiatePurchase"))
                Tell("onPurchaseFailed", "payment unavailable: not paid");
            if (className != "com.ykg.channelAds.ChannelAdsClient")
                return;
            if (methodName == "CreateChannelAds" || methodName == "LoadChannelAds")
            {
                adLoaded = true;
                Tell("onAdLoaded");
            }
            else if (methodName == "ShowChannelAds" && !adLoaded)
                Tell("onAdFailedToLoad", "no ad loaded");
            else if (methodName == "ShowChannelAds")
            {
                adLoaded = false;
                Tell("onAdOpening");
                Tell("onAdRewarded", "reward");
                Tell("onAdClosed");
            }
        }

        private void Tell(string callback, params object[] values)
        {
            foreach (AndroidJavaProxy listener in args.OfType<AndroidJavaProxy>())
                listener.Invoke(callback, values);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }

        public T GetStatic<T>(string fieldName)
        {
            return default(T);
        }
    }

    public class AndroidJavaProxy
    {
        public readonly AndroidJavaClass javaInterface;

        public AndroidJavaProxy(string javaInterface)
        {
            this.javaInterface = new AndroidJavaClass(javaInterface);
        }

        // Java calling the interface: runs the C# method of that name whose parameters take the arguments.
        public virtual AndroidJavaObject Invoke(string methodName, object[] args)
        {
            foreach (MethodInfo m in GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance).Where(m => m.Name == methodName))
            {
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length == args.Length && ps.Select((p, i) => args[i] == null ? !p.ParameterType.IsValueType : p.ParameterType.IsInstanceOfType(args[i])).All(ok => ok))
                {
                    m.Invoke(this, args);
                    return null;
                }
            }
            Debug.LogWarning("No such proxy method: " + methodName);
            return null;
        }

        public virtual string toString()
        {
            return ToString() + " <c# proxy java object>";
        }
    }
}
