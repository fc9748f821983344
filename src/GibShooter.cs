using UnityEngine;
using System.Collections.Generic;

public class GibShooter : MonoBehaviour {

	//prefabs that this will shoot for gibbing
	public List<GameObject> gibPrefabs;
	public bool canSpawn;
	//gibsplosion limits
	public int minEmitting;
	public int maxEmitting;
	
	public float gibLife;//how long before the gibs start fading
	public float emitSpeed;//how fast the gib is thrown forward
	public float birthDelay;//delay between emits
	public float fadingSpeed;//amount to lerp (between 0 ~ 1)
	public float spawnOffset;//offset that is added to the initial shooting position
	public float rotationSpeed;
	
	public GameObject explosion;
	public bool useExplosion;
	
	//UNDER THIS LINE IS ALL PRIVATE STUFF - NO TOUCHIE!

    private List<GameObject> gibList;
	private float tempTimer;
	private Transform myTransform;
	private float timer;
	private int emitCount;
	
	//get initial values etc...
	void Start()
	{
        gibList = new List<GameObject>();
		tempTimer = birthDelay;
		myTransform = transform;
		timer = gibLife;
		canSpawn = true;
		
		// Integer Random.Range excludes the max, so with min 3 and max 6 this gives 3, 4 or 5
		// pieces, never maxEmitting.
		emitCount = Random.Range(minEmitting, maxEmitting);
		
		if(explosion == null && useExplosion){
			Debug.Log("No explosion prefabs specified.");
			useExplosion = false;
		}
		// With no prefabs the emitter stops spawning and destroys itself, so the Update that still
		// runs before the destroy takes effect never indexes an empty list.
		if(gibPrefabs.Count == 0){
			Debug.Log("No gib prefabs specified, stupid. Commencing selfdestruct sequence.");
			canSpawn = false;
			SelfDestruct();
		}
		if(birthDelay < 0){birthDelay = 0;}
	}
	
	void Update () {
		//gib life countdown thingy
		if(timer > 0){timer -= Time.deltaTime;}
		//if less spawned than is the limit, spawn more...
		if(gibList.Count < emitCount && canSpawn){
			//spawn gibs on rate
			if(tempTimer > 0){tempTimer -= 0.01f;}else if(tempTimer <= 0){tempTimer = birthDelay;RotateMe();SpawnGib();};
		}else{canSpawn = false;}//no more gibbing (explodin'), satisfactory amount spawned
		
		//remove rigidbody and collider on gib that is sleeping
		for(int i = 0; i < gibList.Count; i++){
			// Sleeping pieces lose physics so they stay where they settled and cost nothing while
			// fading.
			if(gibList[i].rigidbody && gibList[i].rigidbody.IsSleeping()){
				Destroy(gibList[i].collider);
				Destroy(gibList[i].rigidbody);
			}
		}
		
		//fade-out
		if(timer <= 0){
			for(int i = 0; i < gibList.Count; i++){
				//remove rigidbody and collider on gib that is sleeping
				if(gibList[i].rigidbody && gibList[i].rigidbody.IsSleeping()){
					Destroy(gibList[i].collider);
					Destroy(gibList[i].rigidbody);
				}
				//fade, lerp and destroy
				gibList[i].renderer.material.color = Color.Lerp(gibList[i].renderer.material.color, Color.clear, fadingSpeed);
				// Removing inside the forward loop shifts the next piece into slot i, so it waits
				// a frame.
				if(gibList[i].renderer.material.color.a < 0.02f){Destroy(gibList[i]);gibList.Remove(gibList[i]);}		
			}
			
			// The emitter only goes once every piece has faded out.
			if(gibList.Count < 1){SelfDestruct();}
		}
	}
	
	void SpawnGib(){
		int _index = Random.Range(0, gibPrefabs.Count);
		
		Vector3 newPosition;//declare position temp variable so it fits random position offset
		GameObject tempGib;//declare gib object
		//compute offset and instantiate gib prefab
		newPosition = new Vector3(Random.Range(transform.position.x - spawnOffset, transform.position.x + spawnOffset), transform.position.y, Random.Range(transform.position.z - spawnOffset, transform.position.z + spawnOffset));
		tempGib = Instantiate(gibPrefabs[_index], newPosition, transform.rotation) as GameObject;
        tempGib.AddComponent("GibCollision");
        tempGib.layer = 11;
        //move the gib forward and name it properly
		tempGib.rigidbody.velocity = transform.forward * emitSpeed;
		tempGib.name = "gib_" + gibList.Count;
		gibList.Add(tempGib);//add this gib to the list
	}
	
	//randomize rotation upon each spawn
	void RotateMe(){
		// Integer Range: pitch and roll span -60 to 59, yaw 0 to 359.
		int pitch = Random.Range(-60, 60);
		int yaw = Random.Range(0, 360);
		int roll = Random.Range(-60, 60);
		myTransform.eulerAngles = new Vector3(pitch, yaw, roll);
	}
	
	//destory this ASAP
	void SelfDestruct(){
		Destroy(gameObject);
	}
}
