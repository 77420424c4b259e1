/// <summary>
/// Screen shown while the resources load; everything comes from Gui.
/// </summary>
public class GuiResourcesLoader : Gui
{
}
