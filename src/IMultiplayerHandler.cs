using System;
using System.Collections.Generic;

/// <summary>
/// A multiplayer transport (LAN or Google Play rooms) as MultiplayerController drives it.
/// </summary>
public interface IMultiplayerHandler
{
    bool IsLogedIn();
    void CreateQuickMatch(int MinOpponents, int MaxOpponents, Action<bool, string, string, string> callback);
    void CreateWithInvitationScreen(int MinOpponents, int MaxOpponents, Action<bool, string, string, string> callback);
    void AccesptFromInbox();
    void LeaveRoom();
    void SendPacket(string message);
    void SendPacket(string message, string participantId);
    string GetSelf();
    string GetServerId();
    List<string> GetParticipantsIds();
    void AddListener(IMultiplayerHandlerListener listener);
}
