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
}
