/*
 * Serialized pairing of a player stat type with the list of store packs for it.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class PackList
{
	[SerializeField]
	ePlayerStatType _playerType;
	[SerializeField]
	List<eStorePack> _idpack;

	public ePlayerStatType PlayerType
	{
		get { return _playerType; }
	}

	public List<eStorePack> Idpack
	{
		get { return _idpack; }
	}
}
