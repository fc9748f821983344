// Stand-in for the XInputDotNetPure gamepad library: the pads' states are whatever the host sets in GamePad.Pads.
using System.Collections.Generic;

namespace XInputDotNetPure
{
    public enum PlayerIndex { One, Two, Three, Four }

    public enum ButtonState { Pressed, Released }

    // What the host holds down on one pad.
    public class PadState
    {
        public bool Connected = true;
        public HashSet<string> Held = new HashSet<string>();
        public float LeftX, LeftY, RightX, RightY, LeftTrigger, RightTrigger;
    }

    public struct GamePadButtons
    {
        internal HashSet<string> held;
        ButtonState Get(string name) { return GamePad.Held(held, name); }
        public ButtonState A { get { return Get("A"); } }
        public ButtonState B { get { return Get("B"); } }
        public ButtonState X { get { return Get("X"); } }
        public ButtonState Y { get { return Get("Y"); } }
        public ButtonState Back { get { return Get("Back"); } }
        public ButtonState Start { get { return Get("Start"); } }
        public ButtonState LeftShoulder { get { return Get("LeftShoulder"); } }
        public ButtonState RightShoulder { get { return Get("RightShoulder"); } }
        public ButtonState LeftStick { get { return Get("LeftStick"); } }
        public ButtonState RightStick { get { return Get("RightStick"); } }
    }

    public struct GamePadDPad
    {
        internal HashSet<string> held;
        ButtonState Get(string name) { return GamePad.Held(held, name); }
        public ButtonState Up { get { return Get("Up"); } }
        public ButtonState Down { get { return Get("Down"); } }
        public ButtonState Left { get { return Get("Left"); } }
        public ButtonState Right { get { return Get("Right"); } }
    }

    public struct GamePadThumbSticks
    {
        public struct StickValue
        {
            public float X { get; internal set; }
            public float Y { get; internal set; }
        }

        public StickValue Left { get; internal set; }
        public StickValue Right { get; internal set; }
    }

    public struct GamePadTriggers
    {
        public float Left { get; internal set; }
        public float Right { get; internal set; }
    }

    public struct GamePadState
    {
        public bool IsConnected { get; internal set; }
        public GamePadButtons Buttons { get; internal set; }
        public GamePadDPad DPad { get; internal set; }
        public GamePadThumbSticks ThumbSticks { get; internal set; }
        public GamePadTriggers Triggers { get; internal set; }
    }

    public static class GamePad
    {
        public static readonly PadState[] Pads = { new PadState(), new PadState(), new PadState(), new PadState() };
        // The last SetVibration of each pad (left, right motor).
        public static readonly float[,] Vibration = new float[4, 2];

        internal static ButtonState Held(HashSet<string> held, string name)
        {
            return held != null && held.Contains(name) ? ButtonState.Pressed : ButtonState.Released;
        }

        public static GamePadState GetState(PlayerIndex index)
        {
            PadState pad = Pads[(int)index];
            HashSet<string> held = new HashSet<string>(pad.Held);
            // Stick and trigger values pass through exactly as the host set them, with no dead
            // zone, whereas the library's GetState applies an independent-axes dead zone by
            // default.
            return new GamePadState
            {
                IsConnected = pad.Connected,
                Buttons = new GamePadButtons { held = held },
                DPad = new GamePadDPad { held = held },
                ThumbSticks = new GamePadThumbSticks
                {
                    Left = new GamePadThumbSticks.StickValue { X = pad.LeftX, Y = pad.LeftY },
                    Right = new GamePadThumbSticks.StickValue { X = pad.RightX, Y = pad.RightY }
                },
                Triggers = new GamePadTriggers { Left = pad.LeftTrigger, Right = pad.RightTrigger }
            };
        }

        public static void SetVibration(PlayerIndex index, float leftMotor, float rightMotor)
        {
            Vibration[(int)index, 0] = leftMotor;
            Vibration[(int)index, 1] = rightMotor;
        }
    }
}
