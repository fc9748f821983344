/*
 * Reads one XInput gamepad through XInputDotNetPure and turns its buttons, sticks and triggers
 * into values a character script can query, plus timed rumble. InitIndex must come first: it picks
 * the pad and takes the first snapshot. SetState then refreshes the cached GamePadState.
 * GetButton, GetAxis and the direction and rotation helpers all read that snapshot and never poll
 * the pad themselves. Update ends a rumble started by SetRumble once its duration has run out.
 */
using UnityEngine;
using XInputDotNetPure;

public class CharacterInput : MonoBehaviour {
	//AXIS
	//InspectorSelect
	[HideInInspector]
	public int controller_number;

	public enum Axis {
		ThumbStick_Left_X,
		ThumbStick_Left_Y,
		ThumbStick_Right_X,
		ThumbStick_Right_Y,
		Left_Trigger,
		Right_Trigger
	}
	/// <summary>
	/// Choose which analog inputs GetLeftDirection uses for its x (sideways) and z (forward)
	/// components.
	/// </summary>
	public Axis moveHorizontal;
	public Axis moveVertical;
	
	//BUTTONS
	//SELECT
	public enum Buttons
    {
		/// <summary>
		/// The ordinal of each value (0 to 13) is the slot GetButton uses in check_buttons and
		/// buttons, so adding or reordering values means changing those switch cases and the
		/// 14-slot arrays.
		/// </summary>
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
	public Buttons action;
	public Buttons jump;
	public Buttons throwObject;
	public Buttons dropObject;
	public Buttons taunt;
    public Buttons restart;

    /// <summary>
    /// 0-based pad slot set in InitIndex; it holds the default value until then.
    /// </summary>
    private PlayerIndex index;
    /// <summary>
    /// Snapshot that every getter reads; only SetState refreshes it.
    /// </summary>
    private GamePadState state;
    private bool rumble = false;
    /// <summary>
    /// current_time is the Time.time when the rumble started, rumble_time its length in seconds,
    /// and elapsed the time since the start, checked in Update.
    /// </summary>
    private float current_time;
    private float elapsed;
    private float rumble_time;

    private bool connected;
    /// <summary>
    /// Makes SetState test the connection only once; connected keeps that first answer.
    /// </summary>
    private bool check_connected = false;

    /// <summary>
    /// Set only by InitIndex; until then Update never stops a rumble.
    /// </summary>
    private bool game_enabled = false;
    /// <summary>
    /// Last pressed result per button slot, written by ButtonStateToBool.
    /// </summary>
    [HideInInspector]
    public bool[] check_buttons = new bool[14];

    /// <summary>
    /// Slot i gets the Buttons value whose ordinal is i once GetButton has been asked for it; slots
    /// not yet filled hold the default value, ThumbStick_Left_Click.
    /// </summary>
    [HideInInspector]
    public Buttons[] buttons = new Buttons[14];

    /// <summary>
    /// Stick reading from the previous GetLeftThumbstickRotation call, used to hold back sudden
    /// jumps.
    /// </summary>
    private Vector3 last_left_direction = Vector3.zero;
	// Use this for initialization
	void Start () {


    }

    public void InitIndex(int _index)
    {
        
        // Example: InitIndex(1) gives the PlayerIndex with value 0, and InitIndex(2) the one with
        // value 1.
        index = (PlayerIndex)(_index-1);
        controller_number = _index;
        game_enabled = true;
        SetState();
    }
	// Update is called once per frame
	void Update () {
	    
        if(game_enabled && rumble)
        {
            // With a 0.5 s rumble started at 10.0, both motors are set to 0 on the first frame at
            // or after 10.5.
            elapsed = Time.time - current_time;
            if (elapsed >= rumble_time)
            {
                GamePad.SetVibration(index, 0, 0);
                rumble = false;
            }
        }
	}

    public void SetRumble(float _leftmotor, float _rightmotor, float _time)
    {
        // A second call restarts the timer with the new duration rather than adding to the old
        // one.
        GamePad.SetVibration(index, _leftmotor, _rightmotor);
        current_time = Time.time;
        rumble_time = _time;
        rumble = true;

    }
    public bool ButtonStateToBool(ButtonState _state, int _id)
    {

        // Any state other than Pressed counts as not pressed; the result is also stored in
        // check_buttons[_id], so _id must be 0 to 13.
        if(_state == ButtonState.Pressed)
        {

            check_buttons[_id] = true;


            return true;
        }
        else
        {
            check_buttons[_id] = false;

            return false;
        }
    }

    public int GetButtonValue(Buttons _button)
    {
        // Returns the first slot holding _button; when no slot does, it returns 0, the same as a
        // match in slot 0.
        for (int i = 0; i < buttons.Length; i++)
        {
            if(_button == buttons[i])
            {
                return i;
            }
        }
        return 0;
    }

    public void SetState()
    {
        // A pad that is absent on this first check is never polled afterwards; state then keeps
        // that first disconnected snapshot.
        if (!check_connected)
        {
            state = GamePad.GetState(index);
            if (state.IsConnected)
            {
                connected = true;
            }
            else
            {
                connected = false;
            }
            check_connected = true;
        }

        if (connected)
        {
            state = GamePad.GetState(index);
        }
    }
    public bool GetButton(Buttons _button)
    {
        // Reads the cached state, so SetState must run first to see this frame's input; each case
        // also records the button in its buttons slot.
        switch (_button)
        {
           
            case Buttons.ThumbStick_Left_Click:
                // Array.SetValue takes the value first and the index second, so this writes the
                // enum into slot 0.
                buttons.SetValue(Buttons.ThumbStick_Left_Click, 0);
                return ButtonStateToBool(state.Buttons.LeftStick, 0);
            case Buttons.ThumbStick_Right_Click:
                buttons.SetValue(Buttons.ThumbStick_Right_Click, 1);
                return ButtonStateToBool(state.Buttons.RightStick, 1);
            case Buttons.Button_A:
                buttons.SetValue(Buttons.Button_A, 2);
                return ButtonStateToBool(state.Buttons.A, 2);
            case Buttons.Button_B:
                buttons.SetValue(Buttons.Button_B, 3);
                return ButtonStateToBool(state.Buttons.B, 3);
            case Buttons.Button_X:
                buttons.SetValue(Buttons.Button_X, 4);
                return ButtonStateToBool(state.Buttons.X, 4);
            case Buttons.Button_Y:
                buttons.SetValue(Buttons.Button_Y, 5);
                return ButtonStateToBool(state.Buttons.Y, 5);
            case Buttons.Left_Shoulder:
                buttons.SetValue(Buttons.Left_Shoulder, 6);
                return ButtonStateToBool(state.Buttons.LeftShoulder, 6);
            case Buttons.Right_Shoulder:
                buttons.SetValue(Buttons.Right_Shoulder, 7);
                return ButtonStateToBool(state.Buttons.RightShoulder, 7);
            case Buttons.DPad_UP:
                buttons.SetValue(Buttons.DPad_UP, 8);
                return ButtonStateToBool(state.DPad.Up, 8);
            case Buttons.DPad_DOWN:
                buttons.SetValue(Buttons.DPad_DOWN, 9);
                return ButtonStateToBool(state.DPad.Down, 9);
            case Buttons.DPad_LEFT:
                buttons.SetValue(Buttons.DPad_LEFT, 10);
                return ButtonStateToBool(state.DPad.Left, 10);
            case Buttons.DPad_RIGHT:
                buttons.SetValue(Buttons.DPad_RIGHT, 11);
                return ButtonStateToBool(state.DPad.Right, 11);
            case Buttons.Back:
                buttons.SetValue(Buttons.Back, 12);
                return ButtonStateToBool(state.Buttons.Back, 12);
            case Buttons.Start:
                buttons.SetValue(Buttons.Start, 13);
                return ButtonStateToBool(state.Buttons.Start, 13);
            default:
                return false;

        }

    }

    public float GetAxis(Axis _axis)
    {
        // Returns the raw value with no dead zone; GetLeftDirection adds one.
        switch (_axis)
        {
            case Axis.ThumbStick_Left_X:
                return state.ThumbSticks.Left.X;
            case Axis.ThumbStick_Left_Y:
                return state.ThumbSticks.Left.Y;
            case Axis.ThumbStick_Right_X:

                return state.ThumbSticks.Right.X;
            case Axis.ThumbStick_Right_Y:
                return state.ThumbSticks.Right.Y;
            case Axis.Left_Trigger:
                return state.Triggers.Left;
            case Axis.Right_Trigger:
                return state.Triggers.Right;
            default:
                return 0;

        }

    }

    public Vector3 GetLeftDirection()
    {
        // y stays 0, so the vector lies flat on the ground plane.
        Vector3 v = new Vector3(GetAxis(moveHorizontal), 0, GetAxis(moveVertical));
        //check and clamp the values
        if (v.x > -0.85f && v.x < 0.85f)
        {
            // Readings strictly inside ±0.1 become 0 as a dead zone; e.g. 0.05 gives 0, while 0.3
            // passes through unchanged.
            if (v.x > -0.1f && v.x < 0.1f)
            {
                v.x = 0f;
            }
            
        }
        else
        {
            // Readings beyond ±0.85 are cut to ±0.85; e.g. 0.95 becomes 0.85, and exactly 0.85 is
            // kept.
            if (v.x > 0.85f)
            {
                v.x = 0.85f;
            }
            else if (v.x < -0.85f)
            {
                v.x = -0.85f;
            }
        }

        // Same dead zone and clamp for z.
        if (v.z > -0.85f && v.z < 0.85f)
        {
			if (v.z > -0.1f && v.z < 0.1f)
            {
                v.z = 0f;
            }
           
        }
        else
        {
            if (v.z > 0.85f)
            {
                v.z = 0.85f;
            }
            else if (v.z < -0.85f)
            {
                v.z = -0.85f;
            }
        }

        
        return v;
    }

    public Vector3 GetRightDirection()
    {
        
        return new Vector3(0, 0, 0);
    }

    public Quaternion GetLeftThumbstickRotation()
    {
        Vector3 dir = GetLeftDirection();
        bool check_x = false;
        bool check_z = false;
        Vector3 previous_direction = last_left_direction;

        //check diffenrece between x axis
        float distance_x = last_left_direction.x - dir.x;
        // An axis that moved by strictly less than 0.2 since the last call is accepted. A bigger
        // jump is still recorded in last_left_direction, but the old value is used for this call.
        if(distance_x < 0.2f && distance_x > -0.2f)
        {
            check_x = true;
            last_left_direction.x = dir.x;
        }
        else
        {
            last_left_direction.x = dir.x;
            dir.x = previous_direction.x;
        }

        //check diffenrece between z axis
        float distance_z = last_left_direction.z - dir.z;
        // Example: last z 0.3, new z 0.85 gives distance_z -0.55, so this call keeps 0.3. If the
        // stick stays put, the next call sees a difference of 0 and uses 0.85.
        if (distance_z < 0.2f && distance_z > -0.2f)
        {
            check_z = true;
            last_left_direction.z = dir.z;
        }
        else
        {
            last_left_direction.z = dir.z;
            dir.z = previous_direction.z;
        }

        //if the last direction is Vector3 null
        if (last_left_direction == Vector3.zero)
        {
            // This is reached when both new readings are 0. Both axes are then accepted, and
            // last_left_direction takes dir, which may still hold the old value for an axis that
            // jumped.
            check_x = true;
            check_z = true;
            last_left_direction = dir;
        }
        Quaternion dir_to_return;

        // If at least one axis was accepted, the rotation faces dir, with any rejected axis kept
        // at its old value. If neither was, it faces the whole previous reading.
        if(check_x || check_z)
        {
            //check if need use not distance clamped values
            if (!check_x)
            {
                dir.x = previous_direction.x;
            }
            if (!check_z)
            {
                dir.z = previous_direction.z;
            }
            
            //create quaternion
            dir_to_return = Quaternion.LookRotation(dir);
        }
        else
        {
           
            //the values returned are diferent than zero but the thumbstick has not property changed
            dir_to_return = Quaternion.LookRotation(previous_direction); 
        }
        

        return dir_to_return;
    }

    public Quaternion GetRightThumbstickRotation()
    {
        return Quaternion.LookRotation(GetRightDirection());
    }
}
