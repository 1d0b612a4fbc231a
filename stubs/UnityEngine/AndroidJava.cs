// A plain stand-in of Unity's Android bridge (AndroidJavaClass / AndroidJavaObject), not the real one:
// calls are handed to the Java-side stand-in in stubs/Services/JavaSide.cs instead of a Java VM.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        readonly string className;

        public AndroidJavaObject(string className, params object[] args) { this.className = className; }

        public void Call(string methodName, params object[] args) { Services.JavaSide.Call(className, methodName, args); }

        public T Call<T>(string methodName, params object[] args) { return (T)Services.JavaSide.Call(className, methodName, args); }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        readonly string className;

        public AndroidJavaClass(string className) : base(className) { this.className = className; }

        public T GetStatic<T>(string fieldName)
        {
            if (className == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity")
                return (T)(object)new AndroidJavaObject(Services.JavaSide.Activity);
            throw new MissingFieldException(className, fieldName);
        }
    }
}
