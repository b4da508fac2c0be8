using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shared owner data for a mission: an avatar, a display name and the stocks the owner trades.
/// </summary>
public abstract class AMissionOwner
{

    protected int avatarID;
    protected string fullName;
    protected List<string> stockIDs = new List<string>();

    public AMissionOwner() { }

    public AMissionOwner(int avatarID)
    {
        this.avatarID = avatarID;
    }

    /// <summary>
    /// The finalizer runs at garbage collection, so the clear happens at no fixed time.
    /// </summary>
    ~AMissionOwner()
    {
        stockIDs.Clear();
    }

    /// <summary>
    /// Get the ID of the avatar we display to the users. Need to match what the string field named storyIndex containes in GameSparks Characters
    /// </summary>
    public int AvatarID
    {
        get { return avatarID; }
    }

    /// <summary>
    /// Get the name of owner
    /// </summary>
    public string FullName
    {
        get { return fullName; }
    }

    /// <summary>
    /// Get the list of stock IDs. These are the stocks that this owner is open for trading
    /// </summary>
    public List<string> StockIDs
    {
        get { return stockIDs; }
    }
}
