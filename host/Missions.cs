// The start of the game: does Unity's part. The mission templates the editor hands to MissionManager
// (the level design is not in the repo): placeholders laid out along the road north of the player's
// spawn point, each with its start, its objectives (named so that `trigger` can reach them) and,
// for races, the opponents' places and the waypoints.
using UnityEngine;

namespace Host
{
    public static class Missions
    {
        const int PerSeries = 5;
        static readonly Vector3 Start = new Vector3(1.3f, 0f, 80f);

        public static void Fill(MissionManager manager)
        {
            Prefabs.Set(manager, "_arriveMissions", Series(eMission.arrive, PerSeries, 0));
            Prefabs.Set(manager, "_checkpointsMissions", Series(eMission.checkpoints, PerSeries, 3));
            Prefabs.Set(manager, "_parkMissions", Series(eMission.park, PerSeries, 0));
            Prefabs.Set(manager, "_truckMissions", Series(eMission.truck, PerSeries, 0));
            Prefabs.Set(manager, "_raceMissions", Series(eMission.race, PerSeries, 3));
            Prefabs.Set(manager, "_driftMissions", Series(eMission.drift, 1, 0));
            Prefabs.Set(manager, "_velocityMissions", Series(eMission.velocity, 1, 0));
            Prefabs.Set(manager, "_billsMissions", Series(eMission.bills, 1, 5));
        }

        // Mission i of a series goes 150 + 50 i metres up the road, in `checkpoints` steps (one goal when 0;
        // the bills of the bills challenge).
        static Mission[] Series(eMission type, int count, int checkpoints)
        {
            Mission[] series = new Mission[count];
            for (int i = 0; i < count; i++)
            {
                GameObject m = EngineHost.MakePrefab("Mission");
                m.name = "Mission_" + type + (i + 1);
                Mission mission = m.GetComponent<Mission>();
                Transform start = (Transform)Prefabs.Field(mission, "_startPoint");
                start.position = Start;
                GameObject goals = (GameObject)Prefabs.Field(mission, "_checkpoints");
                float length = 150f + 50f * i;
                goals.name = type == eMission.park ? "ParkingPlace" : "Goal";
                goals.transform.position = Start + Vector3.forward * length;
                Trigger(goals);
                for (int c = 1; c <= checkpoints; c++)
                {
                    GameObject cp = new GameObject((type == eMission.bills ? "Bill" : "Checkpoint") + c);
                    cp.transform.SetParent(goals.transform, false);
                    cp.transform.position = Start + Vector3.forward * (length * c / checkpoints);
                    Trigger(cp);
                }
                if (type == eMission.race)
                {
                    goals.AddComponent<RaceCarWayPoints>();
                    goals.AddComponent<CarsPositionWayPoints>();  // the checkpoints rank the cars too
                    GameObject places = (GameObject)Prefabs.Field(mission, "_opponents");
                    for (int p = 1; p <= 3; p++)
                    {
                        GameObject place = new GameObject("Place" + p);
                        place.transform.SetParent(places.transform, false);
                        place.transform.position = Start + new Vector3(4f * (p % 2 == 0 ? 1 : -1), 0f, -6f * p);
                    }
                }
                else
                {
                    Object.DestroyImmediate((GameObject)Prefabs.Field(mission, "_opponents"));
                    Prefabs.Set(mission, "_opponents", null);
                }
                if (type == eMission.velocity) m.AddComponent<MissionVelocity>();
                if (type == eMission.bills) Prefabs.Set(m.AddComponent<MissionBills>(), "_bills", goals);
                series[i] = mission;
            }
            return series;
        }

        static void Trigger(GameObject go)
        {
            go.AddComponent<BoxCollider>().isTrigger = true;
        }
    }
}
