// Stand-in for XNA Game Studio 3.1 (Microsoft.Xna.Framework.Input): no device, only the buttons that
// Game.Run holds on pad One from each input line. Only the members this project calls are here.
namespace Microsoft.Xna.Framework.Input
{
    public enum ButtonState
    {
        Released,
        Pressed
    }

    public struct GamePadButtons
    {
        public ButtonState A, B, X, Y, Start, Back, LeftShoulder, RightShoulder;
    }

    public struct GamePadDPad
    {
        public ButtonState Left, Right;
    }

    public struct GamePadThumbSticks
    {
        public Vector2 Left;
    }

    public struct GamePadState
    {
        public GamePadButtons Buttons;
        public GamePadDPad DPad;
        public GamePadThumbSticks ThumbSticks;
    }

    public static class GamePad
    {
        private static GamePadState padOne;

        /// <summary>
        /// Pad One gives what the current input line holds; pads Two to Four press nothing.
        /// </summary>
        public static GamePadState GetState(PlayerIndex playerIndex)
        {
            return playerIndex == PlayerIndex.One ? padOne : new GamePadState();
        }

        /// <summary>
        /// Holds the named buttons on pad One until the next call; an unknown name changes nothing.
        /// </summary>
        internal static void Hold(IEnumerable<string> buttons)
        {
            GamePadState state = new GamePadState();
            foreach (string button in buttons)
            {
                switch (button)
                {
                    case "A": state.Buttons.A = ButtonState.Pressed; break;
                    case "B": state.Buttons.B = ButtonState.Pressed; break;
                    case "X": state.Buttons.X = ButtonState.Pressed; break;
                    case "Y": state.Buttons.Y = ButtonState.Pressed; break;
                    case "Start": state.Buttons.Start = ButtonState.Pressed; break;
                    case "Back": state.Buttons.Back = ButtonState.Pressed; break;
                    case "LeftShoulder": state.Buttons.LeftShoulder = ButtonState.Pressed; break;
                    case "RightShoulder": state.Buttons.RightShoulder = ButtonState.Pressed; break;
                    case "DPadLeft": state.DPad.Left = ButtonState.Pressed; break;
                    case "DPadRight": state.DPad.Right = ButtonState.Pressed; break;
                    case "StickLeft": state.ThumbSticks.Left.X = -1; break;
                    case "StickRight": state.ThumbSticks.Left.X = 1; break;
                    default: throw new ArgumentException("Unknown button: " + button);
                }
            }
            padOne = state;
        }
    }

    public struct KeyboardState
    {
    }

    /// <summary>
    /// There is no keyboard: its state is always empty.
    /// </summary>
    public static class Keyboard
    {
        public static KeyboardState GetState()
        {
            return new KeyboardState();
        }
    }
}
