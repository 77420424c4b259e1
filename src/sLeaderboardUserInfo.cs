using UnityEngine;

/// <summary>
/// One leaderboard row: the player's score, rank, name and picture, and the key of the load that
/// filled it.
/// </summary>
public struct sLeaderboardUserInfo
{
    public long points;
    public int rank;
    public int key;
    public string name;
    public Texture2D image;
}
