/// <summary>
/// Hears a multiplayer transport: the room connection and every message, split on '/'.
/// </summary>
public interface IMultiplayerHandlerListener
{
    void OnRoomConnected(bool success);
    void OnMessageReceived(string[] message);
}
