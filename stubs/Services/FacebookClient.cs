// Plain stand-in for the Facebook sign-in and friends service: a session, the friends and their portraits, as the host or a test gives them.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FacebookClient
{
    /// <summary>The user's friends on the service.</summary>
    public List<FacebookUser> Friends = new List<FacebookUser>();
    /// <summary>How long a portrait takes to arrive, in seconds.</summary>
    public float PortraitLoadTime;

    public bool IsSessionValid { get; private set; }
    public List<FacebookUser> CachedFriends { get; private set; }

    public void Login()
    {
        IsSessionValid = true;
    }

    public IEnumerator UpdateCachedFriends(Action<object> callback)
    {
        yield return null;
        CachedFriends = new List<FacebookUser>(Friends);
        callback(null);
    }

    /// <summary>A blank picture for a friend, an error for an id the service does not know.</summary>
    public IEnumerator LoadPortrait(string facebookId, Action<object, Texture2D> callback)
    {
        yield return FiberHelper.Wait(PortraitLoadTime);
        if (Friends.Exists(friend => friend.Id == facebookId))
        {
            callback(null, new Texture2D { name = facebookId });
        }
        else
        {
            callback("Unknown user " + facebookId, null);
        }
    }
}
