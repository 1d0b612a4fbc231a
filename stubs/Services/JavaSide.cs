// A plain stand-in of the Java side of the Android build (the game's activity and its app-store and push
// plug-ins), not a rebuilt one. Replies go by name to the GameObject "NativeManager" on a later frame, as
// UnitySendMessage does on a device. The app store answers unpaid: product prices come back empty and every
// purchase with an error. Only a test's own call, AppStore.SetPaying(true), makes it pay.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Services
{
    public static class AppStore
    {
        public const string Separator = "!@#$^^!@#$";

        public static bool Paying { get; private set; }

        /// <summary>Tests only: while paying, a purchase is answered with
        /// "sku!@#$^^!@#$signed_data!@#$^^!@#$signature" (signed_data {"orderId":..,"productId":sku}, signature "stand-in").</summary>
        public static void SetPaying(bool paying) { Paying = paying; }

        internal static void Purchase(string sku)
        {
            if (!Paying) { JavaSide.Reply("OnItemPurchaseError", "unpaid: the stand-in app store takes no payment"); return; }
            string signedData = "{\"orderId\":\"GPA.standin." + Guid.NewGuid().ToString("N") + "\",\"productId\":\"" + sku + "\"}";
            JavaSide.Reply("OnItemPurchaseComplete", sku + Separator + signedData + Separator + "stand-in");
        }
    }

    public static class JavaSide
    {
        public const string Activity = "com.unity3d.player.UnityPlayerActivity";

        class Pending { public string Method, Text; public bool Seen; }

        static readonly List<Pending> queue = new List<Pending>();
        static Pump pump;

        public static object Call(string className, string method, object[] args)
        {
            string arg = args != null && args.Length > 0 ? Convert.ToString(args[0]) : null;
            switch (method)
            {
                case "getLanguage": return "en";
                case "getLocale": return "US";
                case "getContryCode": return "US";
                case "getMemoryInfo": return "total:" + GC.GetGCMemoryInfo().TotalAvailableMemoryBytes + " used:" + GC.GetTotalMemory(false);
                case "getSignString": return "stand-in";
                case "createIap": return null;
                case "RegisterDevice": Reply("RegisterAndroidDevice", "standin-" + Guid.NewGuid().ToString("N")); return null;
                case "purchaseItemInfo": Reply("OnPurchaseItemInfo", ""); return null;
                case "purchaseItemImp": AppStore.Purchase(arg); return null;
                case "showProgressDialog": case "hideProgressDialg": case "startBrowser":
                    Debug.Log("Android " + method + " " + arg); return null;
            }
            throw new MissingMethodException(className, method);
        }

        internal static void Reply(string method, string text)
        {
            if (pump == null)
            {
                queue.Clear(); // a fresh player: replies meant for the last one are dropped
                GameObject go = new GameObject("JavaSide");
                UnityEngine.Object.DontDestroyOnLoad(go);
                pump = go.AddComponent<Pump>();
            }
            queue.Add(new Pending { Method = method, Text = text });
        }

        class Pump : MonoBehaviour
        {
            void Update()
            {
                List<Pending> due = queue.FindAll(p => p.Seen);
                queue.ForEach(p => p.Seen = true);
                foreach (Pending p in due)
                {
                    queue.Remove(p);
                    GameObject target = GameObject.Find("NativeManager");
                    if (target != null) target.SendMessage(p.Method, p.Text);
                    else Debug.Log("Android reply " + p.Method + " has no NativeManager to go to");
                }
            }
        }
    }
}
