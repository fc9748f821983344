using UnityEngine;

public class Dizzy : MonoBehaviour {
    public      int horizontalRotation;
    public      int verticalRotation;
    public      int playerIndex;
    private     bool game_enabled;

	// Use this for initialization
	void Start () {
	}

    public void InitPlayerIndex(int _id) {
        playerIndex = _id;
        game_enabled = true;
    }

	// Update is called once per frame
	void Update () {	
        if (game_enabled) {
            // playerIndex is 1-based here, so the index is shifted down by one.
            if (Globals.confused[playerIndex - 1]) {
                // The marker is shown on the first frame and spins on every frame while confused.
                if (!transform.renderer.enabled) {
                    transform.renderer.enabled = true;
                    AudioManager.checked_tweet = false;
                }
                transform.Rotate(Vector3.up * verticalRotation * Time.deltaTime);
                transform.Rotate(Vector3.right * horizontalRotation * Time.deltaTime);
            }
            else if (transform.renderer.enabled) {
                transform.renderer.enabled = false;
                AudioManager.checked_tweet = false;
            }
        }
	}
}
