// Stand-in for XNA 3.1's game pad input: a state per PlayerIndex, set by a test's call
// (GamePad.SetState) or, while Game.Run runs, by the terminal's keys for pad one (the key map is
// in ReadTerminal and the README).
using System;
using System.Collections.Generic;

namespace Microsoft.Xna.Framework.Input
{
    public enum ButtonState { Released, Pressed }

    [Flags]
    public enum Buttons
    {
        DPadUp = 1, DPadDown = 2, DPadLeft = 4, DPadRight = 8, Start = 16, Back = 32,
        LeftStick = 64, RightStick = 128, LeftShoulder = 256, RightShoulder = 512,
        A = 4096, B = 8192, X = 16384, Y = 32768
    }

    public struct GamePadThumbSticks
    {
        public GamePadThumbSticks(Vector2 left, Vector2 right) : this() { Left = left; Right = right; }
        public Vector2 Left { get; private set; }
        public Vector2 Right { get; private set; }
    }

    public struct GamePadTriggers
    {
        public GamePadTriggers(float left, float right) : this() { Left = left; Right = right; }
        public float Left { get; private set; }
        public float Right { get; private set; }
    }

    public struct GamePadButtons
    {
        readonly Buttons buttons;
        public GamePadButtons(Buttons buttons) { this.buttons = buttons; }
        ButtonState Of(Buttons b) { return (buttons & b) != 0 ? ButtonState.Pressed : ButtonState.Released; }
        public ButtonState A { get { return Of(Buttons.A); } }
        public ButtonState B { get { return Of(Buttons.B); } }
        public ButtonState X { get { return Of(Buttons.X); } }
        public ButtonState Y { get { return Of(Buttons.Y); } }
        public ButtonState Start { get { return Of(Buttons.Start); } }
        public ButtonState Back { get { return Of(Buttons.Back); } }
        public ButtonState LeftShoulder { get { return Of(Buttons.LeftShoulder); } }
        public ButtonState RightShoulder { get { return Of(Buttons.RightShoulder); } }
        public ButtonState LeftStick { get { return Of(Buttons.LeftStick); } }
        public ButtonState RightStick { get { return Of(Buttons.RightStick); } }
    }

    public struct GamePadDPad
    {
        public GamePadDPad(ButtonState up, ButtonState down, ButtonState left, ButtonState right) : this()
        {
            Up = up; Down = down; Left = left; Right = right;
        }
        public ButtonState Up { get; private set; }
        public ButtonState Down { get; private set; }
        public ButtonState Left { get; private set; }
        public ButtonState Right { get; private set; }
    }

    public struct GamePadState
    {
        public GamePadState(Vector2 leftThumbStick, Vector2 rightThumbStick, float leftTrigger, float rightTrigger, params Buttons[] buttons) : this()
        {
            Buttons all = 0;
            foreach (Buttons b in buttons) all |= b;
            ThumbSticks = new GamePadThumbSticks(leftThumbStick, rightThumbStick);
            Triggers = new GamePadTriggers(leftTrigger, rightTrigger);
            Buttons = new GamePadButtons(all);
            DPad = new GamePadDPad(Of(all, Input.Buttons.DPadUp), Of(all, Input.Buttons.DPadDown), Of(all, Input.Buttons.DPadLeft), Of(all, Input.Buttons.DPadRight));
        }
        static ButtonState Of(Buttons all, Buttons b) { return (all & b) != 0 ? ButtonState.Pressed : ButtonState.Released; }
        public GamePadThumbSticks ThumbSticks { get; private set; }
        public GamePadTriggers Triggers { get; private set; }
        public GamePadButtons Buttons { get; private set; }
        public GamePadDPad DPad { get; private set; }
    }

    public static class GamePad
    {
        static readonly GamePadState[] states = new GamePadState[4];
        static readonly Dictionary<ConsoleKey, Buttons> keyButtons = new Dictionary<ConsoleKey, Buttons>
        {
            { ConsoleKey.UpArrow, Buttons.DPadUp }, { ConsoleKey.DownArrow, Buttons.DPadDown },
            { ConsoleKey.LeftArrow, Buttons.DPadLeft }, { ConsoleKey.RightArrow, Buttons.DPadRight },
            { ConsoleKey.Z, Buttons.A }, { ConsoleKey.Enter, Buttons.A }, { ConsoleKey.X, Buttons.B },
            { ConsoleKey.C, Buttons.X }, { ConsoleKey.V, Buttons.Y }, { ConsoleKey.Q, Buttons.LeftShoulder },
            { ConsoleKey.E, Buttons.RightShoulder }, { ConsoleKey.Spacebar, Buttons.Start },
            { ConsoleKey.Backspace, Buttons.Back }, { ConsoleKey.Tab, Buttons.Back }
        };
        static readonly Dictionary<ConsoleKey, Vector2> keySticks = new Dictionary<ConsoleKey, Vector2>
        {
            { ConsoleKey.W, new Vector2(0, 1) }, { ConsoleKey.S, new Vector2(0, -1) },
            { ConsoleKey.A, new Vector2(-1, 0) }, { ConsoleKey.D, new Vector2(1, 0) }
        };
        /// <summary>A terminal sends no key release: a key holds its button for this many frames.</summary>
        const int KeyHoldFrames = 10;
        static readonly Dictionary<ConsoleKey, int> held = new Dictionary<ConsoleKey, int>();

        /// <summary>
        /// Returns the last state stored by SetState or ReadTerminal, all released before either,
        /// instead of polling a controller as XNA does.
        /// </summary>
        public static GamePadState GetState(PlayerIndex playerIndex) { return states[(int)playerIndex]; }

        /// <summary>
        /// Ignores the motor values and always returns true, while XNA returns false for a
        /// controller that is not connected.
        /// </summary>
        public static bool SetVibration(PlayerIndex playerIndex, float leftMotor, float rightMotor) { return true; }

        /// <summary>Stand-in only: sets what the pad reports from now on.</summary>
        public static void SetState(PlayerIndex playerIndex, GamePadState state) { states[(int)playerIndex] = state; }

        /// <summary>Called by Game.Run each frame: the keys pressed in the terminal drive pad one.</summary>
        internal static void ReadTerminal()
        {
            if (Console.IsInputRedirected) return;
            while (Console.KeyAvailable)
            {
                ConsoleKeyInfo key = Console.ReadKey(true);
                if (keyButtons.ContainsKey(key.Key) || keySticks.ContainsKey(key.Key)) held[key.Key] = KeyHoldFrames;
            }
            Buttons buttons = 0;
            Vector2 stick = Vector2.Zero;
            foreach (ConsoleKey key in new List<ConsoleKey>(held.Keys))
            {
                Buttons b;
                Vector2 v;
                if (keyButtons.TryGetValue(key, out b)) buttons |= b;
                if (keySticks.TryGetValue(key, out v)) stick = stick + v;
                if (--held[key] == 0) held.Remove(key);
            }
            states[0] = new GamePadState(stick, Vector2.Zero, 0, 0, buttons);
        }
    }
}
