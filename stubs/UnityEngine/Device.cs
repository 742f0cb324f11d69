// Stand-in for the phone's on-screen keyboard (TouchScreenKeyboard) and for Unity's bridge to Android Java
// (AndroidJavaClass, AndroidJavaObject) as far as launching another app: a phone on which no other app is
// installed unless the host or a test installs one; launching one prints "app PACKAGE".
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchScreenKeyboardType { NumberPad }

    public class TouchScreenKeyboard
    {
        static readonly List<TouchScreenKeyboard> open = new List<TouchScreenKeyboard>();

        public string text;
        public bool done;

        TouchScreenKeyboard(string text) { this.text = text; }

        public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType)
        {
            var k = new TouchScreenKeyboard(text ?? "");
            open.Add(k);
            return k;
        }

        /// <summary>Host: the user types text and presses done on the open keyboard. False when none is open.</summary>
        public static bool Answer(string text)
        {
            if (open.Count == 0) return false;
            foreach (TouchScreenKeyboard k in open) { k.text = text; k.done = true; }
            open.Clear();
            return true;
        }

        internal static void Reset() { open.Clear(); }
    }

    public class AndroidJavaObject : IDisposable
    {
        static readonly HashSet<string> installed = new HashSet<string>();

        // "activity", "packageManager" or "intent"; an intent remembers its package.
        readonly string kind, package;

        internal AndroidJavaObject(string kind, string package = null) { this.kind = kind; this.package = package; }

        /// <summary>Host or test: installs the app with this package name on the phone.</summary>
        public static void InstallApp(string package) { installed.Add(package); }

        internal static void Reset() { installed.Clear(); }

        public ReturnType Call<ReturnType>(string methodName, params object[] args)
        {
            object r;
            if (kind == "activity" && methodName == "getPackageManager") r = new AndroidJavaObject("packageManager");
            else if (kind == "packageManager" && methodName == "getLaunchIntentForPackage")
            {
                string p = (string)args[0];
                r = installed.Contains(p) ? new AndroidJavaObject("intent", p) : null;
            }
            else throw Unknown(methodName);
            return (ReturnType)r;
        }

        public void Call(string methodName, params object[] args)
        {
            if (kind == "activity" && methodName == "startActivity" && args.Length == 1 && args[0] is AndroidJavaObject intent && intent.kind == "intent")
                Engine.Print("app " + intent.package);
            else throw Unknown(methodName);
        }

        public ReturnType GetStatic<ReturnType>(string fieldName)
        {
            if (kind == "class com.unity3d.player.UnityPlayer" && fieldName == "currentActivity") return (ReturnType)(object)new AndroidJavaObject("activity");
            throw Unknown(fieldName);
        }

        Exception Unknown(string member) => new InvalidOperationException("java: no " + member + " on " + kind);

        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base("class " + className) { }
    }
}
