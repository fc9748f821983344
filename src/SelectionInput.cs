/*
 * Reads one XInput gamepad for a selection cursor, mapping the configured axes and buttons onto
 * the pad state and timing rumble. InitIndex must run first: it sets the pad index and takes the
 * first snapshot through SetState. SetState checks for a connection only on its first call, and
 * afterwards refreshes the cached state only if that check found a pad. GetButton, GetAxis and the
 * direction helpers all read that cached snapshot, so input changes only when SetState is called
 * again.
 */
using UnityEngine;
using XInputDotNetPure;

public class SelectionInput : MonoBehaviour 
{
	public Axis moveHorizontal;
	public Axis moveVertical;

	public Buttons confirm;
	public Buttons deselect;
	public Buttons quit;
	public Buttons playerReady;

	public Buttons up;
	public Buttons down;
	public Buttons left;
	public Buttons right;
	
	public enum Axis
	{
		ThumbStick_Left_X,
		ThumbStick_Left_Y,
		ThumbStick_Right_X,
		ThumbStick_Right_Y,
		Left_Trigger,
		Right_Trigger
	}
	public enum Buttons
	{
		ThumbStick_Left_Click,
		ThumbStick_Right_Click,
		Button_A,
		Button_B,
		Button_X,
		Button_Y,
		Left_Shoulder,
		Right_Shoulder,
		DPad_UP,
		DPad_DOWN,
		DPad_LEFT,
		DPad_RIGHT,
		Back,
		Start
	}

	[HideInInspector]
	public int controller_number;
	/// <summary>
	/// InitIndex casts its zero-based argument to this, while controller_number holds the same
	/// value plus one.
	/// </summary>
	PlayerIndex index;
	
	GamePadState state;
	
	[HideInInspector]
		public bool[] check_buttons = new bool[14];
	[HideInInspector]
		public Buttons[] buttons = new Buttons[14];
	
	bool rumble;
	float current_time;
	float elapsed;
	float rumble_time;
	bool connected;
	/// <summary>
	/// Once set, connected is never recomputed.
	/// </summary>
	bool check_connected;
	bool cursor_enabled;

	void Start(){}

	public void InitIndex(int _index)
	{
		index = (PlayerIndex)_index;
		controller_number = _index + 1;
		cursor_enabled = true;
		SetState();
	}

	void Update()
	{
		// cursor_enabled is set only by InitIndex, so before that call a running vibration is not
		// stopped here.
		if(cursor_enabled)
		{
			if(rumble)
			{
				// Measured from the SetRumble call: a rumble started at time 3.0 for 0.5 seconds
				// stops on the first frame at or after 3.5.
				elapsed = Time.time - current_time;

				if(elapsed >= rumble_time)
				{
					GamePad.SetVibration(index, 0,0);
					rumble = false;
				}
			}
		}
	}

	public void SetRumble(float _leftmotor, float _rightmotor, float _time)
	{
		GamePad.SetVibration(index, _leftmotor, _rightmotor);
		current_time = Time.time;
		rumble_time = _time;
		rumble = true;
	}

	/// <summary>
	/// _id must be a slot from 0 to 13, or the write to check_buttons goes out of range.
	/// </summary>
	public bool ButtonStateToBool(ButtonState _state, int _id)
	{
		if(_state == ButtonState.Pressed)
		{
			check_buttons[_id] = true;
			return(true);
		}
		else
		{
			check_buttons[_id] = false;
			return(false);
		}
	}

	public int GetButtonValue(Buttons _button)
	{
		// Returns the first slot holding the button, and 0 when none does, which is also the first
		// slot's own index.
		for(int i=0; i<buttons.Length;i++)
		{
			if(_button == buttons[i])
			{
				return(i);
			}
		}

		return(0);
	}

	public void SetState()
	{
		if(!check_connected)
		{
			state = GamePad.GetState(index);

			if(state.IsConnected) connected = true;
			else connected = false;

			check_connected = true;
		}

		if(connected)
		{
			state = GamePad.GetState(index);
		}
	}

	public bool GetButton(Buttons _button)
	{
		switch(_button)
		{
		// Each case records its button in its fixed slot, then reads and stores the pressed state
		// in the same slot of check_buttons.
		case Buttons.ThumbStick_Left_Click: buttons.SetValue(Buttons.ThumbStick_Left_Click, 0); return(ButtonStateToBool(state.Buttons.LeftStick, 0));
		case Buttons.ThumbStick_Right_Click: buttons.SetValue(Buttons.ThumbStick_Right_Click, 1); return(ButtonStateToBool(state.Buttons.RightStick, 1));
		case Buttons.Button_A: buttons.SetValue(Buttons.Button_A, 2); return(ButtonStateToBool(state.Buttons.A, 2));
		case Buttons.Button_B: buttons.SetValue(Buttons.Button_B, 3); return(ButtonStateToBool(state.Buttons.B, 3));
		case Buttons.Button_X: buttons.SetValue(Buttons.Button_X, 4); return(ButtonStateToBool(state.Buttons.X, 4));
		case Buttons.Button_Y: buttons.SetValue(Buttons.Button_Y, 5); return(ButtonStateToBool(state.Buttons.Y, 5));
		case Buttons.Left_Shoulder: buttons.SetValue(Buttons.Left_Shoulder, 6); return(ButtonStateToBool(state.Buttons.LeftShoulder, 6));
		case Buttons.Right_Shoulder: buttons.SetValue(Buttons.Right_Shoulder, 7); return(ButtonStateToBool(state.Buttons.RightShoulder, 7));
		case Buttons.DPad_UP: buttons.SetValue(Buttons.DPad_UP, 8); return(ButtonStateToBool(state.DPad.Up, 8));
		case Buttons.DPad_DOWN: buttons.SetValue(Buttons.DPad_DOWN, 9); return(ButtonStateToBool(state.DPad.Down, 9));
		case Buttons.DPad_LEFT: buttons.SetValue(Buttons.DPad_LEFT, 10); return(ButtonStateToBool(state.DPad.Left, 10));
		case Buttons.DPad_RIGHT: buttons.SetValue(Buttons.DPad_RIGHT, 11); return(ButtonStateToBool(state.DPad.Right, 11));
		case Buttons.Back: buttons.SetValue(Buttons.Back, 12); return(ButtonStateToBool(state.Buttons.Back, 12));
		case Buttons.Start: buttons.SetValue(Buttons.Start, 13); return(ButtonStateToBool(state.Buttons.Start, 13));
		default: return false;
		}
	}

	public float GetAxis(Axis _axis)
	{
		switch(_axis)
		{
		case Axis.ThumbStick_Left_X: return(state.ThumbSticks.Left.X);
		case Axis.ThumbStick_Left_Y: return(state.ThumbSticks.Left.Y);
		case Axis.ThumbStick_Right_X: return(state.ThumbSticks.Right.X);
		case Axis.ThumbStick_Right_Y: return(state.ThumbSticks.Right.Y);
		case Axis.Left_Trigger: return(state.Triggers.Left);
		case Axis.Right_Trigger: return(state.Triggers.Right);

		default: return(0f);
		}
	}

	public Vector3 GetLeftDirection()
	{
		// The horizontal axis drives x and the vertical axis drives z, with y kept at zero.
		return(new Vector3(GetAxis(moveHorizontal), 0f, GetAxis(moveVertical)));
	}

	public Vector3 GetRightDirection()
	{
		return(new Vector3(0, 0, 0));
	}

	public Quaternion GetLeftThumbstickRotation()
	{
		return(Quaternion.LookRotation(GetLeftDirection()));
	}

	public Quaternion GetRightThumbstickRotation()
	{
		return(Quaternion.LookRotation(GetRightDirection()));
	}
}
