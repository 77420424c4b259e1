/// <summary>
/// Mission type names of the review build of the game, mapped onto eMission.
/// </summary>
public class MissionManagerReview
{
    public static class eMissionType
    {
        public const eMission freeRun = eMission.freeride;
    }
}
