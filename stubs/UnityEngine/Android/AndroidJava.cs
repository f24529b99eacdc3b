// Stand-in for Unity's Android Java bridge (AndroidJavaObject, AndroidJavaClass, AndroidJavaProxy): there is no Java VM, so fields and calls give default values or null; only the channel SDK's payment answers, through its listener, as failed.
using System;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        private readonly string className;
        private readonly object[] args;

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
            return default(T);
        }

        public IntPtr GetRawObject()
        {
            return IntPtr.Zero;
        }

        // The channel SDK (com.ykg.channelSDK) answers a payment on the listener it was built with: unpaid.
        private void Answer(string methodName)
        {
            if (className != "com.ykg.channelSDK.Android.ChannelControl" || !methodName.StartsWith("InitiatePurchase"))
                return;
            foreach (AndroidJavaProxy listener in args.OfType<AndroidJavaProxy>())
                listener.Invoke("onPurchaseFailed", new object[] { "payment unavailable: not paid" });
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
