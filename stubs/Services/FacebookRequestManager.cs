// Plain stand-in for Facebook's requests: asks for lives and invites, recorded per friend with their time.
using System;
using System.Collections;
using System.Collections.Generic;

public class FacebookRequestManager
{
    private readonly FacebookClient client;
    private readonly Dictionary<string, DateTime> askedForLives = new Dictionary<string, DateTime>();
    private readonly Dictionary<string, DateTime> invited = new Dictionary<string, DateTime>();

    public TimeSpan AskForLivesCooldown = TimeSpan.FromHours(24);
    public TimeSpan InviteCooldown = TimeSpan.FromDays(7);
    /// <summary>Whether the user closes the request dialog instead of sending.</summary>
    public bool UserCancels;

    public FacebookRequestManager(FacebookClient client)
    {
        this.client = client;
    }

    public TimeSpan TimeToNextAskForLife(string facebookId) { return TimeToNext(askedForLives, facebookId, AskForLivesCooldown); }

    public TimeSpan TimeToNextInvite(string facebookId) { return TimeToNext(invited, facebookId, InviteCooldown); }

    public IEnumerator SendAskForLives(List<string> facebookIds, Action<object> callback) { return Send(askedForLives, facebookIds, callback); }

    public IEnumerator SendInvites(List<string> facebookIds, Action<object> callback) { return Send(invited, facebookIds, callback); }

    private static TimeSpan TimeToNext(Dictionary<string, DateTime> sent, string facebookId, TimeSpan cooldown)
    {
        DateTime time;
        return sent.TryGetValue(facebookId, out time) ? time + cooldown - DateTime.UtcNow : TimeSpan.Zero;
    }

    private IEnumerator Send(Dictionary<string, DateTime> sent, List<string> facebookIds, Action<object> callback)
    {
        yield return null;
        string unknown = facebookIds.Find(id => !client.Friends.Exists(friend => friend.Id == id));
        if (UserCancels)
        {
            callback("cancelled");
        }
        else if (facebookIds.Count == 0 || unknown != null)
        {
            callback("No request to " + (unknown ?? "nobody"));
        }
        else
        {
            foreach (string id in facebookIds) sent[id] = DateTime.UtcNow;
            callback(null);
        }
    }
}

/// <summary>A request that a friend sent to the user.</summary>
public class FacebookRequestData
{
    public string FromName;
}
