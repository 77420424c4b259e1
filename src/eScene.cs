/// <summary>
/// Scenes that GuiManager.LoadScene opens; the enum name is the scene name.
/// </summary>
public enum eScene
{
    SceneMenu,
    SceneMissions,
    SceneInGame
}
