// A plain stand-in of the Facebook SDK's sign-in (Facebook.Unity), not the real one; it never reaches the network.
// FB.Init calls back; nobody is logged in until the game asks to log in, then a local test identity is. Graph
// requests are answered from that identity (a friend who plays, whose account the server stand-in starts with, and an
// invitable friend; tests may add more); app requests and feed posts are recorded (FB.Requests, FB.Posts). Profile
// pictures are not fetched.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.Json;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum HttpMethod { GET, POST }

    public interface IResult { string Error { get; } string RawResult { get; } }
    public interface IGraphResult : IResult { }
    public interface ILoginResult : IResult { }
    public interface IAppRequestResult : IResult { }
    public interface IShareResult : IResult { }

    class Result : IGraphResult, ILoginResult, IAppRequestResult, IShareResult
    {
        public string Error { get; set; }
        public string RawResult { get; set; }
        public static Result Of(object json) => new Result { RawResult = JsonSerializer.Serialize(json) };
        public static Result Fail(string error) => new Result { Error = error, RawResult = JsonSerializer.Serialize(new { error = new { message = error } }) };
    }

    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; internal set; }
        public string UserId { get; internal set; }
    }

    /// <summary>An app request as the game sent it.</summary>
    public class AppRequestSent
    {
        public string Message, Data, Title;
        public string[] To;
    }

    public static class FB
    {
        public const string TestUserId = "100000000000001", TestUserName = "Test Player";
        /// <summary>The identity's friend who plays (the server stand-in's other player) and the friend it may invite.</summary>
        public const string FriendId = "100000000000002", FriendName = "Friend Player", InvitableId = "invitable-100000000000003", InvitableName = "Invitable Friend";

        static readonly List<Dictionary<string, string>> friends = new List<Dictionary<string, string>>();
        static readonly List<Dictionary<string, string>> invitable = new List<Dictionary<string, string>>();

        static FB() { Reset(); }

        public static bool IsInitialized { get; private set; }
        public static bool IsLoggedIn => AccessToken.CurrentAccessToken != null;

        /// <summary>The fields of each "/feed" post, in order.</summary>
        public static readonly List<Dictionary<string, string>> Posts = new List<Dictionary<string, string>>();
        /// <summary>Each app request the game sent, in order.</summary>
        public static readonly List<AppRequestSent> Requests = new List<AppRequestSent>();

        /// <summary>Tests: a friend of the test identity (friends), or someone it may invite (invitable_friends).</summary>
        public static void AddFriend(string id, string name, bool invitable = false)
        {
            (invitable ? FB.invitable : friends).Add(new Dictionary<string, string> { ["name"] = name, ["id"] = id });
        }

        /// <summary>Tests: not initialized, logged out, the identity's own friends only, nothing sent.</summary>
        public static void Reset()
        {
            IsInitialized = false;
            AccessToken.CurrentAccessToken = null;
            friends.Clear(); invitable.Clear(); Posts.Clear(); Requests.Clear();
            AddFriend(FriendId, FriendName);
            AddFriend(InvitableId, InvitableName, true);
        }

        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null)
        {
            IsInitialized = true;
            onInitComplete?.Invoke();
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            AccessToken.CurrentAccessToken = new AccessToken { UserId = TestUserId };
            callback?.Invoke(Result.Of(new { user_id = TestUserId, granted_permissions = permissions ?? Enumerable.Empty<string>() }));
        }

        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, WWWForm formData = null)
        {
            Result result;
            string path = query.TrimStart('/');
            int q = path.IndexOf('?');
            string node = q < 0 ? path : path.Substring(0, q);
            if (!IsLoggedIn) result = Result.Fail("An active access token must be used");
            else if (node == "me" && method == HttpMethod.GET) result = Result.Of(Me(q < 0 ? "id,name" : Field(path.Substring(q + 1), "fields")));
            else if ((node == "feed" || node == "me/feed") && method == HttpMethod.POST)
            {
                Posts.Add(FormFields(formData));
                result = Result.Of(new { id = TestUserId + "_" + Posts.Count });
            }
            else result = Result.Fail("Unsupported request: " + method + " " + query);
            callback?.Invoke(result);
        }

        public static void AppRequest(string message, IEnumerable<string> to, IEnumerable<object> filters, IEnumerable<string> excludeIds,
            int? maxRecipients, string data, string title, FacebookDelegate<IAppRequestResult> callback)
        {
            if (!IsLoggedIn) { callback?.Invoke(Result.Fail("An active access token must be used")); return; }
            string[] ids = to?.ToArray() ?? new string[0];
            Requests.Add(new AppRequestSent { Message = message, To = ids, Data = data, Title = title });
            callback?.Invoke(Result.Of(new { request = Requests.Count.ToString(), to = ids }));
        }

        // "/me?fields=id,name,friends.limit(100).fields(...)": each top-level field the identity has.
        static Dictionary<string, object> Me(string fields)
        {
            var me = new Dictionary<string, object>();
            foreach (string f in SplitTop(fields ?? ""))
            {
                string name = f.Split('.', '(')[0];
                switch (name)
                {
                    case "id": me[name] = TestUserId; break;
                    case "name": me[name] = TestUserName; break;
                    case "locale": me[name] = "en_US"; break;
                    case "friends": me[name] = new { data = friends, summary = new { total_count = friends.Count } }; break;
                    case "invitable_friends": me[name] = new { data = invitable }; break;
                }
            }
            return me;
        }

        static IEnumerable<string> SplitTop(string s)
        {
            int depth = 0, start = 0;
            for (int i = 0; i <= s.Length; i++)
            {
                if (i == s.Length || (s[i] == ',' && depth == 0)) { yield return s.Substring(start, i - start).Trim(); start = i + 1; }
                else if (s[i] == '(') depth++;
                else if (s[i] == ')') depth--;
            }
        }

        static string Field(string queryString, string key)
        {
            foreach (string pair in queryString.Split('&'))
                if (pair.StartsWith(key + "=")) return Uri.UnescapeDataString(pair.Substring(key.Length + 1));
            return null;
        }

        static Dictionary<string, string> FormFields(WWWForm form)
        {
            var fields = new Dictionary<string, string>();
            if (form == null) return fields;
            foreach (string pair in Encoding.UTF8.GetString(form.data).Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                string[] kv = pair.Split('=', 2);
                fields[Unescape(kv[0])] = kv.Length > 1 ? Unescape(kv[1]) : "";
            }
            return fields;
        }

        static string Unescape(string s) => Uri.UnescapeDataString(s.Replace('+', ' '));
    }
}
