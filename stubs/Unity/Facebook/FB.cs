// Stand-in for the Facebook SDK for Unity 6.x (global FB, FBResult): a sign-in service is not rebuilt. Who is
// signed in comes from settings (FB_USER, FB_FRIENDS); answers come on the next frame.
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

/// <summary>
/// Holds the signed-in user and friends in static fields that only Login refills from the
/// environment, so API and AppRequest answer with an OAuth error until a Login finds FB_USER; every
/// callback runs through PluginHost.Later.
/// </summary>
public delegate void FacebookDelegate(FBResult result);

public delegate void InitDelegate();

public delegate void HideUnityDelegate(bool isUnityShown);

public enum HttpMethod
{
    GET
}

/// <summary>An Open Graph action type of an app request (the game sends none).</summary>
public sealed class OGActionType
{
}

/// <summary>What a Facebook call answers: the text of the answer, or an error.</summary>
public class FBResult
{
    public FBResult(string text, string error = null)
    {
        Text = text;
        Error = error;
    }

    public string Text { get; private set; }

    public string Error { get; private set; }
}

/// <summary>
/// The Facebook SDK's entry point. Init always succeeds; Login signs in the user of the settings (or is cancelled
/// when there is none); API answers the Graph queries about the user and friends from the settings.
/// </summary>
public sealed class FB
{
    private static int mRequestCount;

    private static string mUserId;
    private static string mUserName;
    private static List<KeyValuePair<string, string>> mFriends = new List<KeyValuePair<string, string>>();

    public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null, string authResponse = null)
    {
        // Unlike the Facebook SDK, nothing is loaded here and onHideUnity and authResponse are
        // ignored.
        PluginHost.Later(() =>
        {
            if (onInitComplete != null)
            {
                onInitComplete();
            }
        });
    }

    public static void Login(string scope = "", FacebookDelegate callback = null)
    {
        PluginHost.Later(() =>
        {
            // Unlike the Facebook SDK, no login dialog is shown: a missing FB_USER gives a
            // cancelled result, and granted_permissions echoes every requested scope.
            ReadAccounts();
            FBResult result;
            if (mUserId == null)
            {
                result = new FBResult("{\"is_logged_in\":false,\"user_id\":\"\",\"access_token\":\"\",\"cancelled\":true}");
            }
            else
            {
                JObject text = new JObject();
                text["is_logged_in"] = true;
                text["user_id"] = mUserId;
                text["access_token"] = "stand-in-token-" + mUserId;
                text["granted_permissions"] = new JArray(scope.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
                result = new FBResult(text.ToString(Formatting.None));
            }
            if (callback != null)
            {
                callback(result);
            }
        });
    }

    public static void API(string query, HttpMethod method, FacebookDelegate callback = null, Dictionary<string, string> formData = null)
    {
        PluginHost.Later(() =>
        {
            // No network request is made: method and formData are ignored and the answer is built
            // from the settings.
            FBResult result = Graph(query);
            if (callback != null)
            {
                callback(result);
            }
        });
    }

    public static void AppRequest(string message, OGActionType actionType, string objectId, List<object> filters = null,
        string[] excludeIds = null, int? maxRecipients = null, string data = "", string title = "", FacebookDelegate callback = null)
    {
        mRequestCount++;
        Console.WriteLine("FB: app request \"" + title + "\": " + message);
        // Unlike the Facebook SDK, no request dialog opens and no recipient is chosen; the result
        // only numbers the call with a static counter and an empty "to" list.
        PluginHost.Later(() =>
        {
            FBResult result;
            if (mUserId == null)
            {
                result = new FBResult(GraphError(2500, "An active access token must be used to query information about the current user."), "400 Bad Request");
            }
            else
            {
                result = new FBResult("{\"request\":\"" + mRequestCount + "\",\"to\":[]}");
            }
            if (callback != null)
            {
                callback(result);
            }
        });
    }

    /// <summary>The answer of the Graph API to a query: "me", "me/friends" or a user id, with ?fields=.</summary>
    private static FBResult Graph(string query)
    {
        if (mUserId == null)
        {
            return new FBResult(GraphError(2500, "An active access token must be used to query information about the current user."), "400 Bad Request");
        }
        string path = query;
        string[] fields = new string[] { "id", "name" };
        int q = query.IndexOf('?');
        if (q >= 0)
        {
            path = query.Substring(0, q);
            foreach (string pair in query.Substring(q + 1).Split('&'))
            {
                if (pair.StartsWith("fields="))
                {
                    fields = pair.Substring(7).Split(',');
                }
            }
        }
        path = path.Trim('/');
        if (path == "me/friends")
        {
            JArray data = new JArray();
            foreach (KeyValuePair<string, string> f in mFriends)
            {
                data.Add(Node(f.Key, f.Value, fields));
            }
            JObject list = new JObject();
            list["data"] = data;
            return new FBResult(list.ToString(Formatting.None));
        }
        string id = path == "me" ? mUserId : path;
        if (id == mUserId)
        {
            return new FBResult(Node(mUserId, mUserName, fields).ToString(Formatting.None));
        }
        foreach (KeyValuePair<string, string> f in mFriends)
        {
            if (f.Key == id)
            {
                return new FBResult(Node(f.Key, f.Value, fields).ToString(Formatting.None));
            }
        }
        return new FBResult(GraphError(100, "Unsupported get request. Object with ID '" + path + "' does not exist."), "400 Bad Request");
    }

    /// <summary>A user as the Graph API gives it: the asked fields, and always the id.</summary>
    private static JObject Node(string id, string name, string[] fields)
    {
        JObject node = new JObject();
        foreach (string field in fields)
        {
            if (field == "name")
            {
                node["name"] = name;
            }
            else if (field == "picture")
            {
                JObject data = new JObject();
                data["is_silhouette"] = false;
                data["url"] = "http://facebook-picture.invalid/" + id + ".png";
                node["picture"] = new JObject(new JProperty("data", data));
            }
        }
        node["id"] = id;
        return node;
    }

    private static string GraphError(int code, string message)
    {
        JObject error = new JObject();
        error["message"] = message;
        error["type"] = code == 2500 ? "OAuthException" : "GraphMethodException";
        error["code"] = code;
        return new JObject(new JProperty("error", error)).ToString(Formatting.None);
    }

    /// <summary>Reads who is signed in from the settings: FB_USER and FB_FRIENDS.</summary>
    private static void ReadAccounts()
    {
        mUserId = null;
        mUserName = null;
        mFriends = new List<KeyValuePair<string, string>>();
        KeyValuePair<string, string> user;
        if (ParseAccount(Environment.GetEnvironmentVariable("FB_USER"), out user))
        {
            mUserId = user.Key;
            mUserName = user.Value;
        }
        string friends = Environment.GetEnvironmentVariable("FB_FRIENDS");
        if (!string.IsNullOrEmpty(friends))
        {
            foreach (string one in friends.Split(','))
            {
                KeyValuePair<string, string> f;
                if (ParseAccount(one, out f))
                {
                    mFriends.Add(f);
                }
            }
        }
        if (mUserId == null)
        {
            mFriends.Clear();
        }
    }

    /// <summary>"id:name" (the name may be left out).</summary>
    private static bool ParseAccount(string text, out KeyValuePair<string, string> account)
    {
        account = new KeyValuePair<string, string>();
        if (string.IsNullOrEmpty(text) || string.IsNullOrEmpty(text.Trim()))
        {
            return false;
        }
        int colon = text.IndexOf(':');
        string id = (colon < 0 ? text : text.Substring(0, colon)).Trim();
        string name = colon < 0 ? string.Empty : text.Substring(colon + 1).Trim();
        if (id.Length == 0)
        {
            return false;
        }
        account = new KeyValuePair<string, string>(id, name);
        return true;
    }
}
