// Stand-in for the Facebook Unity SDK (FB, FBResult, delegates, Facebook.HttpMethod): one local user signs in; answers come from that user's data on the next frame.
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

namespace Facebook
{
    public enum HttpMethod
    {
        GET,
        POST,
    }
}

public delegate void InitDelegate();
public delegate void HideUnityDelegate(bool isUnityShown);
public delegate void FacebookDelegate(FBResult result);

public class FBResult
{
    public FBResult(string text, string error = null, Texture2D texture = null)
    {
        Text = text;
        Error = error;
        Texture = texture;
    }

    public string Error { get; private set; }
    public string Text { get; private set; }
    public Texture2D Texture { get; private set; }
}

public sealed class FB
{
    // Stand-in settings: the local user, that user's friends (id -> first name) and those of them who use this app.
    public static string LocalUserId = "10001";
    public static string LocalUserName = "Player";
    public static Dictionary<string, string> LocalFriends = new Dictionary<string, string>();
    public static HashSet<string> LocalAppUsers = new HashSet<string>();

    static bool s_LoggedIn;
    static int s_LastId;

    public static bool IsLoggedIn
    {
        get { return s_LoggedIn; }
    }

    public static string UserId
    {
        get { return s_LoggedIn ? LocalUserId : ""; }
    }

    public static string AccessToken
    {
        get { return s_LoggedIn ? "local-" + LocalUserId : ""; }
    }

    public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null, string authResponse = null)
    {
        // Unlike the SDK, which calls onHideUnity whenever its dialogs cover the game, this stub
        // ignores onHideUnity and authResponse and only runs onInitComplete.
        Later(delegate
        {
            if (onInitComplete != null) onInitComplete();
        });
    }

    public static void Login(string scope = "", FacebookDelegate callback = null)
    {
        // No login dialog appears and the scope is ignored: the local user is signed in on the
        // next frame, whereas the SDK asks the player and grants only the permissions accepted.
        Later(delegate
        {
            s_LoggedIn = true;
            if (callback != null)
            {
                callback(new FBResult(Json(new Dictionary<string, object>
                {
                    { "is_logged_in", true },
                    { "user_id", UserId },
                    { "access_token", AccessToken },
                })));
            }
        });
    }

    public static void Logout()
    {
        s_LoggedIn = false;
    }

    // Graph queries: "me" (id, first_name and, when asked, friends), "me/likes", "me/feed" and "<id>/picture".
    public static void API(string query, Facebook.HttpMethod method, FacebookDelegate callback = null, Dictionary<string, string> formData = null)
    {
        string path = query.TrimStart('/');
        string args = "";
        int mark = path.IndexOf('?');
        if (mark >= 0)
        {
            args = path.Substring(mark + 1);
            path = path.Substring(0, mark);
        }

        if (path.EndsWith("/picture"))
        {
            int width = ArgInt(args, "width", 50);
            int height = ArgInt(args, "height", width);
            Answer(callback, "", null, new Texture2D(width, height));
            return;
        }
        if (!s_LoggedIn)
        {
            Answer(callback, null, "An active access token must be used to query " + query, null);
            return;
        }

        if (path == "me")
        {
            Dictionary<string, object> me = new Dictionary<string, object>
            {
                { "id", LocalUserId },
                { "first_name", LocalUserName },
            };
            // A profile without a first name leaves the field out.
            if (LocalUserName == null) me.Remove("first_name");
            if (args.Contains("friends"))
            {
                List<object> friends = new List<object>();
                foreach (KeyValuePair<string, string> f in LocalFriends)
                {
                    friends.Add(new Dictionary<string, object> { { "first_name", f.Value }, { "id", f.Key } });
                }
                me["friends"] = new Dictionary<string, object> { { "data", friends } };
            }
            Answer(callback, Json(me), null, null);
        }
        else if (path == "me/likes")
        {
            Answer(callback, Json(new Dictionary<string, object> { { "data", new List<object>() } }), null, null);
        }
        else if (path == "me/feed" && method == Facebook.HttpMethod.POST)
        {
            Answer(callback, Json(new Dictionary<string, object> { { "id", LocalUserId + "_" + (++s_LastId) } }), null, null);
        }
        else
        {
            Answer(callback, null, "Unsupported query: " + query, null);
        }
    }

    // Sends the request to the ids given, or else to every friend that the first filter offers
    // ("all", "app_users", "app_non_users"); the answer names the request and those ids.
    public static void AppRequest(string message, string[] to = null, string filters = "", string[] excludeIds = null, int? maxRecipients = null, string data = "", string title = "", FacebookDelegate callback = null)
    {
        if (!s_LoggedIn)
        {
            Answer(callback, null, "An active access token must be used to send a request", null);
            return;
        }
        // No request dialog appears, and message, excludeIds, maxRecipients, data and title are
        // ignored, whereas the SDK lets the player pick recipients within those limits and
        // delivers the message.
        Dictionary<string, object> answer = new Dictionary<string, object> { { "request", (++s_LastId).ToString() } };
        List<object> chosen = new List<object>();
        if (to != null && to.Length > 0)
        {
            chosen.AddRange(to);
        }
        else
        {
            string filter = (filters ?? "").Trim('[', ']').Split(',')[0].Trim('"', ' ');
            foreach (string id in LocalFriends.Keys)
            {
                if (filter == "app_users" ? LocalAppUsers.Contains(id) : filter != "app_non_users" || !LocalAppUsers.Contains(id)) chosen.Add(id);
            }
        }
        if (chosen.Count > 0)
        {
            answer["to"] = chosen;
        }
        else
        {
            // Nobody to choose is a cancelled dialog.
            answer["cancelled"] = true;
        }
        Answer(callback, Json(answer), null, null);
    }

    static void Answer(FacebookDelegate callback, string text, string error, Texture2D texture)
    {
        if (callback == null) return;
        FBResult result = new FBResult(text, error, texture);
        Later(delegate { callback(result); });
    }

    // Callbacks come on the next frame, as the SDK's do.
    static void Later(System.Action action)
    {
        EngineLoop.RunOnMainThread(action);
    }

    static string Json(Dictionary<string, object> value)
    {
        return JsonSerializer.Serialize(value);
    }

    static int ArgInt(string args, string key, int fallback)
    {
        foreach (string pair in args.Split('&'))
        {
            int value;
            if (pair.StartsWith(key + "=") && int.TryParse(pair.Substring(key.Length + 1), out value)) return value;
        }
        return fallback;
    }
}
