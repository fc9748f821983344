/*
 * On a trigger contact with an object named "water", clones the small splash prefab held by the
 * Generate component on "Grid_Creator" and parents it under "water".
 */
using UnityEngine;

public class GibCollision : MonoBehaviour {

    void OnTriggerEnter(Collider collision)
    {
        if(collision.gameObject.name == "water")
        {
            Generate _Generate = GameObject.Find("Grid_Creator").GetComponent<Generate>();
            GameObject _Splash;
            _Splash = Instantiate(_Generate.Water_Splash_Small, Vector3.zero, Quaternion.identity) as GameObject;
            _Splash.name = "splash small";
            _Splash.transform.parent = GameObject.Find("water").transform;
            // This world position is set after parenting, so the parent's transform doesn't offset
            // it. The splash takes this object's x and z at a fixed height of 0.01.
            _Splash.transform.position = new Vector3(gameObject.transform.position.x, 0.01f, gameObject.transform.position.z);
        }
    }
}
