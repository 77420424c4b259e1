/// <summary>
/// Hears MultiplayerController: the room connection and every message, split on '/' with the tag
/// first.
/// </summary>
public interface IMultiplayerSync
{
    void OnConnect(bool success);
    void OnMessageReceived(string[] message);
}
