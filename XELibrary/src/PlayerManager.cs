#region File Description
//-----------------------------------------------------------------------------
// PlayerManager.cs
//
// XNA Tetromino 
//-----------------------------------------------------------------------------
#endregion
#region Using Statements
using System;
using System.Collections.Generic;
using System.Linq;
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
    /// Player Manager
    /// </summary>
    public class PlayerManager
    {
        // Fields
        //
        // Stores the player information for the game.
        //
        private static PlayerManager Instance;
        // A list of valid players in the game.
        //
        private List<PlayerIndex> players;

        // A list of every possible PlayerIndex
        //
        private List<PlayerIndex> allPlayers;

        /// <summary>
        /// Gets the PlayerManager instance.
        /// </summary>
        /// <returns>Player Manager.</returns>
        public static PlayerManager getInstance()
        {
            // The parameterless overload asks for one player, but it only applies if no instance
            // exists yet; otherwise the existing instance is returned unchanged.
            return getInstance(1);
        }

        /// <summary>
        /// Gets the PlayerManager instance, creating it on first use.
        /// </summary>
        /// <returns>Player Manager.</returns>
        public static PlayerManager getInstance(short maxPlayers)
        {
            // The player limit is fixed by whichever call creates the instance first, and later
            // arguments are ignored. There is no locking, so first use should happen on one
            // thread.
            if (Instance == null)
            {
                Instance = new PlayerManager(maxPlayers);
            }
            return Instance;
        }

        /// <summary>
        /// Constructor for PlayerManager.
        /// </summary>
        private PlayerManager() : this(1)
        {
        }

        // The maximum number of players that may join.
        //
        private short maxPlayers = 1;

        /// <summary>
        /// Constructor for PlayerManager.
        /// </summary>
        private PlayerManager(short maxPlayers)
        {
            
            players = new List<PlayerIndex>();
            allPlayers = new List<PlayerIndex>();

            // Scan order for joining follows this list, so lower pad indexes win a contested last
            // slot.
            allPlayers.Add(PlayerIndex.One);
            allPlayers.Add(PlayerIndex.Two);
            allPlayers.Add(PlayerIndex.Three);
            allPlayers.Add(PlayerIndex.Four);

            this.maxPlayers = maxPlayers;
        }

        /// <summary>
        /// Check for new players and removed players.
        /// </summary>
        public void CheckForPlayers()
        {
            
            //Scan for players deselecting the game.
            //
            int nPlayerCurrent;
            foreach (PlayerIndex currentPlayer in allPlayers)
            {
                GamePadState playerGamePadState = GamePad.GetState(currentPlayer);
                if (playerGamePadState.Buttons.Back == ButtonState.Pressed)
                {
                    // Back on a pad that has not joined is ignored.
                    if ((nPlayerCurrent = players.IndexOf(currentPlayer)) >= 0)
                    {
                        players.Remove(players.ElementAt(nPlayerCurrent));
                    }
                }
            }

            // Leaves are processed before this check, so a slot freed this frame can be refilled
            // by a Start press in the same call.
            if (players.Count == this.maxPlayers)
                return;

            //Scan for players selecting the game.
            //
            foreach (PlayerIndex currentPlayer in allPlayers)
            {
                // Start is a level check, not an edge, so holding it re-tests every call; the
                // IndexOf test prevents duplicate entries.
                if (GamePad.GetState(currentPlayer).Buttons.Start == ButtonState.Pressed
                    && players.IndexOf(currentPlayer) < 0)
                {
                    players.Add(currentPlayer);
                }
                // Stop as soon as the limit is reached, so extra Start presses later in the scan
                // are dropped.
                if (players.Count == this.maxPlayers)
                    return;
                
            }
        }

        /// <summary>
        /// Remove a player from the list.
        /// </summary>
        public void RemovePlayer(PlayerIndex pIndex)
        {
            players.Remove(pIndex);
        }

        /// <summary>
        /// Player Property.
        /// </summary>
        public List<PlayerIndex> Players
        {
            // This returns the live list rather than a copy, so caller edits change the joined
            // players directly.
            get { return players; }
        }

        /// <summary>
        /// Allow trial user to buy full game from the marketplace.
        /// </summary>
        public void CheckForUpsell()
        {

            // The first joined player gets priority, and only if signed in to Live; an unsigned or
            // unjoined pad falls through to the scan below.
            if (players != null && players.Count > 0 && Gamer.SignedInGamers[players[0]] != null
                && Gamer.SignedInGamers[players[0]].IsSignedInToLive)
            {
                GamePadState gamePadState = GamePad.GetState(players[0]);
                if (gamePadState.Buttons.X == ButtonState.Pressed)
                {
                    try
                    {
                        // Any exception from opening the store is swallowed, and the method still
                        // returns, so one press opens at most one store.
                        Guide.ShowMarketplace(players[0]);
                    }
                    catch 
                    {
                    }
                    return;
                }
            }

            // This fallback lets any signed-in Live pad pressing X open the store, even one that
            // has not joined; the first match stops the scan.
            for (PlayerIndex i = PlayerIndex.One; i <= PlayerIndex.Four; i++)
            {
                if (Gamer.SignedInGamers[i] != null
                    && Gamer.SignedInGamers[i].IsSignedInToLive)
                {
                    GamePadState gamePadState = GamePad.GetState(i);

                    if (gamePadState.Buttons.X == ButtonState.Pressed)
                    {
                        try
                        {
                            Guide.ShowMarketplace(i);
                        }
                        catch 
                        {
                        }
                        break;
                    }
                }
            }
        }
    }
}
