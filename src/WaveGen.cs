/*
 * Awake spawns numberOfWaves prefab copies at random x and z points inside this object's collider
 * bounds, with y at 0, then names them by index, parents them here and lists them.
 */
using UnityEngine;
using System.Collections.Generic;

public class WaveGen : MonoBehaviour {
	public GameObject wavePrefab;
	public int numberOfWaves;
	GameObject zee;
	List<GameObject> waveList;

	void Awake ()
	{
		zee = transform.gameObject;
		// Created before the loop, because SpawnWave reads and adds to it.
		waveList = new List<GameObject>();
		for(int i = 0; i < numberOfWaves; i++)
		{
			SpawnWave();
		}
	}
	
	void Update () {
	}

	void SpawnWave()
	{
		// A collider width of 10 centred on x 20 gives x between 15 and 25.
		Vector3 pos = new Vector3(Random.Range(transform.collider.bounds.min.x,
				transform.collider.bounds.max.x),
			0,
			Random.Range(transform.collider.bounds.min.z,
				transform.collider.bounds.max.z));
		GameObject wave = Instantiate(wavePrefab, pos, wavePrefab.transform.rotation) as GameObject;
		// Count is read before Add, so names run wave_0, wave_1 and onward.
		wave.name = "wave_" + waveList.Count;
		wave.transform.parent = transform;
		waveList.Add(wave);
	}
}
