/*
 * Picks a spawn point for the player's car from the serialized list, using either its distance or
 * its facing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SpawnPointHandler : MonoBehaviour{
    [SerializeField] private SpawnPoint[] _SpawnPoints;

	public SpawnPoint[] GetAll(){
		return _SpawnPoints;
	}

	/// <summary>
	/// Builds two candidate lists: points strictly between the two radii, and points whose
	/// Direction matches the car's current direction, at any distance.
	/// </summary>
	public SpawnPoint GetSpawneableInRadius(GameObject pCar,float pMaxRadius,float pMinRadius)
	{
		List<SpawnPoint> pointList = new List<SpawnPoint>();
		List<SpawnPoint> playerOrientationSpawnPoints = new List<SpawnPoint>();

		int random = UnityEngine.Random.Range(0,3);

		for (int i = 0; i < _SpawnPoints.Length; i++)
        {
			float dist = Vector3.Distance(_SpawnPoints[i].transform.position, pCar.transform.position);
			if (dist < pMaxRadius && dist > pMinRadius)
            {
				pointList.Add(_SpawnPoints[i]);
            }

			if(Game.Instance.GetPlayerCarDirection() == _SpawnPoints[i].Direction)
			{
				playerOrientationSpawnPoints.Add(_SpawnPoints[i]);
			}
		}
		SpawnPoint[] radiusPoints = pointList.ToArray();
	
		SpawnPoint[] orientationPoints = playerOrientationSpawnPoints.ToArray();

		// One roll in three uses the distance ring, the rest use orientation. If the chosen list
		// is empty, the result is null even when the other list has points.
		if(random == 0){
				if (radiusPoints.Length > 0){
					return radiusPoints[UnityEngine.Random.Range(0,radiusPoints.Length)];
				}
				return null;
			}else{
				if (orientationPoints.Length > 0){
					return orientationPoints[UnityEngine.Random.Range(0,orientationPoints.Length)];
				}
				return null;
			}
	}
}
