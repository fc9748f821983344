using UnityEngine;

public class BombShiner : MonoBehaviour {
	
	public bool scroll;
	private float lololol;
	public float scrollAmount;
	
	private void Update() {
		if(scroll) {
			renderer.material.SetTextureOffset("_MainTex", new Vector2(0, lololol));
			// Offset falls by scrollAmount every frame, so scroll speed depends on frame rate.
			lololol -= scrollAmount;
		}
	}
}
