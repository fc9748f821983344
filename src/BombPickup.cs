using UnityEngine;

public class BombPickup : MonoBehaviour 
{
	public struct Bombs
	{
		private int num;
		
		public void Set(int _num)
		{
			num = _num;
		}
		
		/// <summary>
		/// Each removed bomb also lowers the global count of spawned bombs.
		/// </summary>
		public void PickedUpBomb()
		{
			num--;
			Globals.bombs_spawned--;
		}
		
		public void DeleteAll()
		{
			// Takes every remaining bomb off the global count before zeroing; calling it with num
			// at zero changes nothing.
			for(int i = 0; i < num; i++)
				Globals.bombs_spawned--;
			
			num = 0;
		}
		
		public int Get()
		{
			return num;
		}
	}
	
	private GameObject tile;
	private float elapsed;
	
	public Bombs num_bombs;
	
    private void Start() 
	{
		num_bombs.Set(Globals.bombs_per_stack);
	}
	public void ResetTimer()
	{
		elapsed = 0;
	}
	private void Update() 
	{
		if(Globals.delete_bomb)
		{
			elapsed += Time.deltaTime;
			
			if(elapsed > Globals.time_delete_bomb)
			{
				num_bombs.PickedUpBomb();
				UpdateMesh();
				elapsed = 0;
			}
		}
		
		// An emptied pile has already left the lists, so the tile check below must not remove it again.
		if(num_bombs.Get() == 0)
			return;
		
        Vector3 pos = gameObject.transform.position;
        Ray ray = new Ray(pos, Vector3.down);
        RaycastHit hit;
		
 		// Raycast only against layer 10.
 		int layerMask = 1 << 10;
   		
        if (tile != null)
		{
			// The pile clears when its tile sinks below zero height, has dropped 0.2 or more
			// beneath it, has gone, or was never set.
			if(tile.transform.position.y < 0)
			{
				// Destroy ALL the bombs!
				num_bombs.DeleteAll();
		        UpdateMesh();
			}
			else if (Physics.Raycast(ray, out hit, Mathf.Infinity, layerMask))
			{
				if (hit.distance >= 0.2f)
				{
					 // Destroy ALL the bombs!
					num_bombs.DeleteAll();
			        UpdateMesh();
				}
			}
			else
			{
				// Destroy ALL the bombs!
				num_bombs.DeleteAll();
		        UpdateMesh();
			}
		}
        else
        {
            num_bombs.DeleteAll();
            UpdateMesh();
        }
    }
	
	public void SetTile(GameObject _tile)
	{
		tile = _tile;
		Globals.bomb_tiles.Add(_tile);
		Globals.bomb_scripts.Add(this);
	}
	
	// No animations :(
	public void UpdateMesh()
	{
		if(num_bombs.Get() == 0)
		{
			// Destroy is deferred to the end of the frame, so removing the list entries afterwards
			// still works; tile and script share one index in the two lists.
			Destroy(gameObject);
			
			// Since it's destroyed, drop its tile and script from the lists
			Globals.bomb_tiles.RemoveAt( Globals.bomb_tiles.IndexOf(tile) );
			Globals.bomb_scripts.RemoveAt( Globals.bomb_scripts.IndexOf(this) );
		}
		else
		{
			// With bombs left, one child model is removed per update, so child count has to match
			// the bomb count.
			Destroy(gameObject.transform.GetChild(0).gameObject);
		}
	}
}
