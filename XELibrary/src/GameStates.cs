#region File Description
//-----------------------------------------------------------------------------
// GameStates.cs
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
    /// Abstracts the different game states.
    /// </summary>
    public enum GameStates
    {
        /// <summary>
        /// Values are numbered from zero in this order, so reordering or inserting changes the
        /// integer of any state stored or compared as a number.
        /// </summary>
        StartMenu,
        Tutorial,
        InPlay,
        GameOver,
        Paused,
        BetweenLevels,
        GameEnded,
        ConfirmExit,
        GameOptionsMenu,
        TrialModeOver
    }

    /// <summary>
    /// The current game state, set and read by the game and its components.
    /// </summary>
    public static class GameState
    {
        private static GameStates state;

        /// <summary>
        /// Gets or sets the current state.
        /// </summary>
        public static GameStates State
        {
            get { return state; }
            set { state = value; }
        }
    }
}
