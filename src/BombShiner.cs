/*
 * Scrolls the main texture vertically by scrollAmount each frame while scroll is set.
 */
using UnityEngine;

public class BombShiner : MonoBehaviour {
	
	public bool scroll;
	private float offset;
	public float scrollAmount;
	
	private void Update() {
		if(scroll) {
			renderer.material.SetTextureOffset("_MainTex", new Vector2(0, offset));
			offset -= scrollAmount;
		}
	}
}
