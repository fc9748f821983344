using UnityEngine;

public class TextureAnimator : MonoBehaviour 
{
	public bool onChildren;
	public bool animateTexture;
	public bool scroll;
	public bool startOffset;

	public int framesPerSecond = 10;
	public float scrollAmountX;
	public float scrollAmountY;

	public Texture2D[] frames;

	float tempX, tempY;
	int currFrame = 0;

	int offset_range;
	bool first_cycle = true;
	int random_offset_time = 0;

	void Awake()
	{
		if(startOffset)
		{
			currFrame = Random.Range(0, frames.Length);
			// Frames left from the random start to the end of the array, always at least 1.
			offset_range = frames.Length - currFrame;
			// The first pass counts from now, so it starts on the random frame whenever this spawns.
			random_offset_time = -(int)(Time.time * framesPerSecond);
			renderer.material.SetTexture("_MainTex", frames[currFrame]);
		}
		else
		{
			first_cycle = false;
		}
	}

	void Update()
	{
		// Scrolling
		if(scroll)
		{
			if(onChildren)
			{
				foreach(Transform child in transform)
				{
					child.renderer.material.SetTextureOffset("_MainTex", new Vector2(tempX, tempY));
				}
			}
			else
			{
				renderer.material.SetTextureOffset("_MainTex", new Vector2(tempX, tempY));
			}
			
			// Offsets decrease by a fixed amount per frame, so scroll speed depends on frame rate.
			tempX -= scrollAmountX;
			tempY -= scrollAmountY;
		}
		
		// Animating
		if(animateTexture && frames.Length > 0) 
		{
			// Increment the frame index.
			float i = Time.time * framesPerSecond + random_offset_time;
			if(first_cycle)
			{
				// During the first pass i counts 0..offset_range-1 and indexes from the random
				// start frame. With 8 frames and a start of 5, offset_range is 3, frames 5, 6, 7
				// play.
				i = i % offset_range;

				if((int)i == offset_range - 1)
				{
					first_cycle = false;
					// Adds a time offset so the normal cycle resumes near frame 0 once the tail of
					// the array has played, whatever the clock reads now.
					random_offset_time = frames.Length - (int)(Time.time * framesPerSecond) % frames.Length;
				}
			}
			else
			{
				i = i % frames.Length;
			}

			if(onChildren)
			{
				// apply to all children
				if(first_cycle)
				{
					foreach(Transform child in transform)
					{
						child.renderer.material.SetTexture("_MainTex", frames[frames.Length-offset_range + (int)i]);
					}
				}
				else
				{
					foreach(Transform child in transform)
					{
						child.renderer.material.SetTexture("_MainTex", frames[(int)i]);
					}
				}
			}
			else
			{
				// Swap the texture on the shader slot _MainTex (this is the slot used by Unity for primary textures).
				if(first_cycle)
				{
					renderer.material.SetTexture("_MainTex", frames[frames.Length-offset_range + (int)i]);
				}
				else
				{
					renderer.material.SetTexture("_MainTex", frames[(int)i]);
				}
			}
		}
	}
}
