using System.Collections.Generic;
using UnityEngine;

/**
 *  Sistema de seguimiento de la posición de los coches en las carreras.
 *  Cada objeto hijo es un waypoint del circuito que se usa para realizar el 
 * seguimiento de los coches durante la carrera.
 *  Cada coche registra el siguiente waypoint y el numero de waypoints recorridos.
 *  De esta forma se puede emplear estos datos para calcular la posición del coche en relación a los adversarios.
**/
public class CarsPositionWayPoints : MonoBehaviour
{
    /// <summary>
    /// Child order under this transform is the waypoint order of a lap.
    /// </summary>
    private List<Transform> _waypoints;
    private List<CarsPosition> _carList;

    public class CarsPosition
    {
        public CarController car;
        public bool isPlayerCar;
        public Transform nextWaypoint;
        public int nextWaypointRange;
        public int waypointsCount;
        public int position;
        public int laps;
    }

    void Awake()
    {
        // addCar may run before this Awake and builds the lists itself. The null check keeps the
        // cars it already added.
        if (_waypoints == null)
        {
            createWaypointsList();
        }
    }

    /**
     * Creacion de la lista de waypoints a partir de la lista de objetos hijo.
     **/
    void createWaypointsList()
    {
        _waypoints = new List<Transform>();
        // The car list is rebuilt together with the waypoints, so building the waypoints again
        // drops registered cars.
        _carList = new List<CarsPosition>();
        foreach (Transform child in transform)
        {
            _waypoints.Add(child);
        }
    }

    /**
     * Returns the next waypoint.
     **/
    public Transform GetNextWaypoint(int index)
    {
        // An index at or past the count returns null; a negative index still throws.
        if (_waypoints.Count > index)
        {            
            return _waypoints[index];
        }
        return null;
    }

    /**
     * Add a car to the list
     **/
    public void addCar(CarController pCar, bool pIsPlayerCar)
    {
        if (_waypoints == null)
        {
            createWaypointsList();
        }
        CarsPosition carPosition = new CarsPosition();
        carPosition.car = pCar;
        carPosition.isPlayerCar = pIsPlayerCar;
        // Needs at least one child waypoint, otherwise _waypoints[0] throws. Laps start at 1.
        carPosition.nextWaypoint = _waypoints[0];
        carPosition.position = 0;
        carPosition.nextWaypointRange = 0;
        carPosition.waypointsCount = 0;
        carPosition.laps = 1;
        _carList.Add(carPosition);
    }

    /**
     * Get the player race position
     * **/
    public int getPlayerPosition()
    {
        int playerWaypointsCount = 0;
        Transform playerPos = null;
        Transform playerNextWay = null;
        foreach (CarsPosition car in _carList)
        {
            if (car.isPlayerCar)
            {
                playerWaypointsCount = car.waypointsCount;
                playerPos = car.car.transform;
                playerNextWay = car.nextWaypoint;
                break;
            }
        }
        int pos = 1;
        foreach (CarsPosition car in _carList)
        {
            if (car.waypointsCount > playerWaypointsCount)
            {
                pos++;
            }
            else if (car.waypointsCount == playerWaypointsCount)
            {
                if (Vector3.Distance(playerPos.position, playerNextWay.position) > Vector3.Distance(car.car.transform.position, car.nextWaypoint.position))
                {
                    pos++;
                }
            }
        }
        return pos;
    }

    /// <summary>
    /// Same ranking as getPlayerPosition, for the first car whose Id equals pId.
    /// </summary>
    public int getCarPosition(string pId)
    {
        int playerWaypointsCount = 0;
        Transform playerPos = null;
        Transform playerNextWay = null;
        foreach (CarsPosition car in _carList)
        {
            if (car.car.Id == pId)
            {
                playerWaypointsCount = car.waypointsCount;
                playerPos = car.car.transform;
                playerNextWay = car.nextWaypoint;
                break;
            }
        }
        int pos = 1;
        foreach (CarsPosition car in _carList)
        {
            if (car.waypointsCount > playerWaypointsCount)
            {
                pos++;
            }
            else if (car.waypointsCount == playerWaypointsCount)
            {
                if (Vector3.Distance(playerPos.position, playerNextWay.position) > Vector3.Distance(car.car.transform.position, car.nextWaypoint.position))
                {
                    pos++;
                }
            }
        }
        return pos;
    }

    void Start()
    {
    }

    void Update()
    {
        actualizeNextCheckpoints();
    }

    void actualizeNextCheckpoints()
    {
        foreach (CarsPosition car in _carList)
        {
            float dist = Vector3.Distance(car.car.transform.position, car.nextWaypoint.position);
            // Within 30 units the waypoint counts as passed, and at most one is taken per frame.
            // waypointsCount never resets, so it keeps cars ordered across laps.
            if (dist < 30)
            {
                car.nextWaypointRange++;
                // With 8 waypoints, passing index 7 makes the range 8, and since 9 > 8 it wraps to
                // 0 and adds a lap.
                if (car.nextWaypointRange + 1 > _waypoints.Count)
                {
                    car.nextWaypointRange = 0;
                    car.laps++;
                }
                car.nextWaypoint = _waypoints[car.nextWaypointRange];                
                car.waypointsCount++;                
            }
        }
    }
}
