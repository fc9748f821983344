/*
 * Bobs the object up and down between two heights at a set speed per second, flipping direction
 * once it passes either limit, and holds its child ring at a fixed height.
 */
using UnityEngine;

public class Boat : MonoBehaviour
{
    public float min;
    public float max;
    public float speed;

    private bool sinking;
    private bool rising;

    private GameObject water_ring;
    // Use this for initialization
    void Awake()
    {
        water_ring = gameObject.transform.FindChild("water_rings").gameObject;
        rising = true;
        sinking = false;
        // Inspector values are offsets from the start height: start y 1, min -0.2, max 0.3 gives a
        // range of 0.8 to 1.3.
        min = transform.position.y + min;
        max = transform.position.y + max;
        
    }

    // Update is called once per frame
    void Update()
    {

        if (rising)
        {
           
            if (transform.position.y < max)
            {
                transform.position += new Vector3(0, speed, 0) * Time.deltaTime;

               
                if (transform.position.y > max)
                {
                    
                    rising = false;
                    sinking = true;
                }
            }
        }
        if (sinking)
        {
            
            if (transform.position.y > min)
            {
                transform.position -= new Vector3(0, speed, 0) * Time.deltaTime;
                if (transform.position.y < min)
                {
                    rising = true;
                    sinking = false;
                }
            }
        }
        

        if (water_ring != null)
        {
            // Keeps the ring at height 0.01 while the boat moves, since the ring is a child and
            // would otherwise move with it.
            water_ring.transform.position = new Vector3(water_ring.transform.position.x, 0.01f, water_ring.transform.position.z);
        }

    }
}
