/// <summary>
/// Steps of the tutorial in the order GuiTutorial goes through them.
/// </summary>
public enum eTutorialState
{
    cashbuycar,
    buycar,
    goselectmission,
    godrive,
    missioncomplete,
    missionfailed,
    gogarage,
    buyupgrade,
    goHome,
    readytoplay,
    tutorialFinished
}
