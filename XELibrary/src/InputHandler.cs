#region File Description
//-----------------------------------------------------------------------------
// InputHandler.cs
//
// XNA Tetromino 
//-----------------------------------------------------------------------------
#endregion
#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
#endregion

namespace XELibrary
{
    /// <summary>
    /// Represents a player's current input state.
    /// </summary>
    public interface IInputHandler
    {
        #region Properties
        /// <summary>
        /// These are XNA state snapshots, structs taken at polling time. Reading them twice in a
        /// frame gives the same values until the implementer polls again.
        /// </summary>
        KeyboardState KeyboardState { get; }
        /// <summary>
        /// The array holds one state per pad, and it is exposed as the array itself, so writes by
        /// callers are visible to the handler.
        /// </summary>
        GamePadState[] GamePads { get; }
        #endregion
    }

    /// <summary>
    /// Polls the keyboard and the four game pads once a frame, keeping last frame's pad states.
    /// </summary>
    public class InputHandler : GameComponent, IInputHandler
    {
        #region Fields
        private KeyboardState keyboardState;
        // Indexed by PlayerIndex.
        private GamePadState[] gamePads = new GamePadState[4];
        private GamePadState[] prevGamePads = new GamePadState[4];
        #endregion

        /// <summary>
        /// Constructor for InputHandler.
        /// </summary>
        public InputHandler(Game game)
            : base(game)
        {
        }

        /// <summary>
        /// Keeps last frame's pad states, then polls the pads and the keyboard.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            gamePads.CopyTo(prevGamePads, 0);
            for (PlayerIndex index = PlayerIndex.One; index <= PlayerIndex.Four; index++)
            {
                gamePads[(int)index] = GamePad.GetState(index);
            }
            keyboardState = Keyboard.GetState();

            base.Update(gameTime);
        }

        #region Properties
        public KeyboardState KeyboardState
        {
            get { return keyboardState; }
        }

        public GamePadState[] GamePads
        {
            get { return gamePads; }
        }

        /// <summary>
        /// The pad states of the frame before, for telling a new press from a held button.
        /// </summary>
        public GamePadState[] PrevGamePads
        {
            get { return prevGamePads; }
        }
        #endregion
    }
}
