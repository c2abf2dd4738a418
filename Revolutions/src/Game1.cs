/*
 * Runs a 1280x720 XNA game as a state machine on the shared static GameState.State, switching
 * between start menu, play, pause, controls, between-levels, game over, trial-expired and credits
 * screens. The constructor registers input, animation, gamer services and the ROILibrary GameLevel
 * singleton as components, so base.Update and base.Draw drive them. Update refreshes the player
 * list from the PlayerManager singleton only in menu, paused and game-over states. It compares the
 * list's count with the previous frame's to detect a game starting or every player leaving. Menu
 * buttons act on a press edge: down now and up in the previous pad state, so a held button fires
 * once. Draw renders either the splash or controls image, or the level, and then overlays the
 * screen for the current state.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using XELibrary;

namespace Revolutions
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public class Game1 : Microsoft.Xna.Framework.Game
    {
        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;

        SpriteFont spriteFont;

        Rectangle safeArea;

        AudioEngine audioEngine;
        SoundBank soundBank;
        WaveBank waveBank;

        /// <summary>
        /// Players last fetched from PlayerManager. Its count at the start of Update is compared
        /// with the refreshed count, and players[0] is the only pad whose buttons drive the pause,
        /// tutorial, game-over and between-levels screens.
        /// </summary>
        List<PlayerIndex> players;

        InputHandler input;
        CelAnimationManager cam;
        GamerServicesComponent gsc;

        Texture2D splashScreen;
        Texture2D overlay;
        Texture2D controls;
        Texture2D screenDimmer;
        Texture2D upsell;
        Texture2D credits;

        /// <summary>
        /// Equals (639, 359). It is used both as the draw position and as the origin for
        /// full-screen images, so their top-left corner lands at (0, 0).
        /// </summary>
        Vector2 screenCenter;

        /// <summary>
        /// When true, the game-over screen shows the combined score instead of the level status. Y
        /// toggles it, and it is reset to false whenever a new game starts.
        /// </summary>
        bool showCombinedScore;

        /// <summary>
        /// Read only while on the start menu, where it swaps the splash image for the controls
        /// image. Y on any pad sets it, B clears it, and it is cleared when the last player leaves.
        /// </summary>
        bool showTutorial;

        /// <summary>
        /// Seconds spent on the trial-over or credits screen. It is reset to 0 only when the
        /// credits finish; the trial-over branch never resets it.
        /// </summary>
        float endScreenTimer;

        public Game1()
        {
            graphics = new GraphicsDeviceManager( this );

            graphics.PreferredBackBufferWidth = 1280;
            graphics.PreferredBackBufferHeight = 720;

            // Hard-coded from the same numbers as the back-buffer size above, so both must change
            // together.
            screenCenter = new Vector2( 1280 / 2 - 1, 720 / 2 - 1 );

            Content.RootDirectory = "Content";

            // The audio files are opened by path relative to the working directory, not through
            // the Content manager, and before LoadContent runs.
            audioEngine = new AudioEngine( "Content\\Sounds\\Practice2D.xgs" );
            soundBank = new SoundBank( audioEngine, "Content\\Sounds\\Sound Bank.xsb" );
            waveBank = new WaveBank( audioEngine, "Content\\Sounds\\Wave Bank.xwb" );

            players = new List<PlayerIndex>();

            input = new InputHandler( this );
            // Input is registered before GameLevel. Update reads input.GamePads only after
            // base.Update, so the pad states it sees belong to the current frame.
            Components.Add( input );

            cam = new CelAnimationManager( this, "Content\\Textures" );
            Components.Add( cam );

            gsc = new GamerServicesComponent( this );
            Components.Add( gsc );

            // Creates the GameLevel singleton with this game and shares the sound bank and
            // animation manager by reference. Every later call uses getInstance() with no
            // arguments.
            Components.Add( ROILibrary.GameLevel.getInstance( this, ref soundBank, ref cam ) );
        }

        protected override void Initialize()
        {
            // Read here because the graphics device only exists once Initialize runs.
            safeArea = GraphicsDevice.Viewport.TitleSafeArea;
            GameState.State = GameStates.StartMenu;

            base.Initialize();
        }

        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch( GraphicsDevice );

            // Asset names are relative to Content.RootDirectory, which is set in the constructor.
            splashScreen = Content.Load<Texture2D>( "Textures\\splashscreen" );
            overlay = Content.Load<Texture2D>( "Textures\\overlay" );
            controls = Content.Load<Texture2D>( "Textures\\controls" );
            screenDimmer = Content.Load<Texture2D>( "Textures\\screen_dim" );
            upsell = Content.Load<Texture2D>( "Textures\\upsell" );
            credits = Content.Load<Texture2D>( "Textures\\credits" );

            spriteFont = Content.Load<SpriteFont>( "Fonts\\kootenay_black" );
        }

        protected override void UnloadContent()
        {
        }

        protected override void Update( GameTime gameTime )
        {
            // Trial play is capped at 420 seconds (7 minutes) of real time since start, paused
            // time included. Once past it, the state is forced back to TrialModeOver on every frame
            // for as long as the game stays in trial mode.
            if ( Guide.IsTrialMode && ( float ) gameTime.TotalRealTime.TotalSeconds > 420 )
            {
                GameState.State = GameStates.TrialModeOver;
            }

            if ( GameState.State == GameStates.TrialModeOver )
            {
                // The trial flag is checked again right after this call. If it has become false,
                // the game goes back to the start menu, the first player is removed, and the rest
                // of the frame is skipped.
                PlayerManager.getInstance().CheckForUpsell();

                if ( !Guide.IsTrialMode )
                {
                    GameState.State = GameStates.StartMenu;

                    // Guarded because the player list may already be empty when trial time runs
                    // out on the start menu.
                    if ( PlayerManager.getInstance().Players.Count > 0  ) { PlayerManager.getInstance().RemovePlayer( PlayerManager.getInstance().Players[ 0 ] ); }

                    // Returns before base.Update, so no component runs on the frame the game
                    // leaves the trial-over screen.
                    return;
                }
                else
                {
                    //Game ends after screen has been on for 60 seconds with no option taken
                    if ( endScreenTimer < 60 )
                    {
                        endScreenTimer += ( float ) gameTime.ElapsedGameTime.TotalSeconds;
                    }
                    else
                    {
                        Exit();
                    }

                    // Components, including gamer services and input, keep updating while the
                    // trial-over screen waits. The credits branch below returns without doing
                    // this.
                    base.Update( gameTime );

                    return;
                }
            }
            else if ( GameState.State == GameStates.GameEnded )
            {
                //Credit screen lasts 30 seconds
                if ( endScreenTimer < 30 ) { endScreenTimer += ( float ) gameTime.ElapsedGameTime.TotalSeconds; }
                else
                {
                    endScreenTimer = 0;

                    GameState.State = GameStates.StartMenu;

                    PlayerManager.getInstance().RemovePlayer( PlayerManager.getInstance().Players[ 0 ] );
                }

                // Skips base.Update, so GameLevel and the other components do not update while the
                // credits show.
                return;
            }

            // Captured before the refresh below, so the comparisons after it see the change made
            // on this frame.
            int lastNumPlayers = players.Count;

            base.Update( gameTime );

            //Need to make sure game level has current viewport. This will draw gameOver text, etc.
            ROILibrary.GameLevel.getInstance().Viewport = GraphicsDevice.Viewport;

            // Players can join or leave only in these three states. During InPlay, BetweenLevels
            // and Tutorial, the list keeps whatever was last fetched.
            if ( GameState.State == GameStates.StartMenu || GameState.State == GameStates.Paused || GameState.State == GameStates.GameOver )
            {
                PlayerManager.getInstance().CheckForPlayers();
                players = PlayerManager.getInstance().Players;
            }

            // With nobody joined, the game is held on the start menu. Going from some players to
            // none stops the level music and drops the controls view.
            if ( players.Count == 0 )
            {
                if ( lastNumPlayers != 0 )
                {
                    ROILibrary.GameLevel.getInstance().MusicCue.Stop( AudioStopOptions.AsAuthored );
                    showTutorial = false;
                }

                GameState.State = GameStates.StartMenu;

                // Every pad is scanned because no player owns the start menu yet. Pressing Y on
                // any pad opens the controls image and pressing B closes it; a later pad in the
                // loop overrides an earlier one.
                for ( int i = 0; i < input.GamePads.Length; i++ )
                {
                    if ( input.GamePads[ i ].Buttons.Y == ButtonState.Pressed && input.PrevGamePads[ i ].Buttons.Y == ButtonState.Released )
                    {
                        showTutorial = true;
                    }
                    else if ( input.GamePads[ i ].Buttons.B == ButtonState.Pressed && input.PrevGamePads[ i ].Buttons.B == ButtonState.Released )
                    {
                        showTutorial = false;
                    }
                }
            }

            else if ( lastNumPlayers != players.Count ) // Start Game
            {
                ROILibrary.GameLevel.ClearCombinedScores();
                showCombinedScore = false;

                // Reads only the current pad state, with no press edge, because both shoulders
                // must be held at the moment of joining to pick high difficulty.
                if ( input.GamePads[ ( int ) players[ 0 ] ].Buttons.RightShoulder == ButtonState.Pressed &&
                         input.GamePads[ ( int ) players[ 0 ] ].Buttons.LeftShoulder == ButtonState.Pressed )
                {
                    ROILibrary.GameLevel.getInstance().HighDifficulty = true;
                    soundBank.PlayCue( "aliens" );
                }
                else
                {
                    ROILibrary.GameLevel.getInstance().HighDifficulty = false;
                    soundBank.PlayCue( "success" );
                }

                // Level 1 is loaded before the state switches to InPlay, so the first drawn frame
                // shows the new level.
                ROILibrary.GameLevel.getInstance().AdvanceToLevel( 1 );

                GameState.State = GameStates.InPlay;
            }
            // Resume or view controls while paused
            else if ( GameState.State == GameStates.Paused )
            {
                // Either Start or B on the first player's pad resumes play.
                if ( ( input.GamePads[ ( int ) players[ 0 ] ].Buttons.Start == ButtonState.Pressed &&
                    input.PrevGamePads[ ( int ) players[ 0 ] ].Buttons.Start == ButtonState.Released )
                    ||
                    ( input.GamePads[ ( int ) players[ 0 ] ].Buttons.B == ButtonState.Pressed &&
                    input.PrevGamePads[ ( int ) players[ 0 ] ].Buttons.B == ButtonState.Released ) )
                {
                    GameState.State = GameStates.InPlay;
                    // The state and the level's music are changed together so they stay
                    // in step; Pause in the InPlay branch below is the matching half.
                    ROILibrary.GameLevel.getInstance().Unpause();
                }
                else if ( input.GamePads[ ( int ) players[ 0 ] ].Buttons.Y == ButtonState.Pressed &&
                    input.PrevGamePads[ ( int ) players[ 0 ] ].Buttons.Y == ButtonState.Released )
                {
                    GameState.State = GameStates.Tutorial;
                }
            }
            // Watch tutorial
            else if ( GameState.State == GameStates.Tutorial )
            {
                // Leaving the controls view returns to Paused, not InPlay, so the player still has
                // to resume from the pause menu.
                if ( input.GamePads[ ( int ) players[ 0 ] ].Buttons.B == ButtonState.Pressed &&
                    input.PrevGamePads[ ( int ) players[ 0 ] ].Buttons.B == ButtonState.Released )
                {
                    GameState.State = GameStates.Paused;
                }
            }
            // Pause game
            else if ( GameState.State == GameStates.InPlay )
            {
                // Only the first player's pad can pause.
                if ( input.GamePads[ ( int ) players[ 0 ] ].Buttons.Start == ButtonState.Pressed &&
                    input.PrevGamePads[ ( int ) players[ 0 ] ].Buttons.Start == ButtonState.Released )
                {
                    GameState.State = GameStates.Paused;
                    ROILibrary.GameLevel.getInstance().Pause();
                }
            }
            // Check for combined score toggle
            else if ( GameState.State == GameStates.GameOver )
            {
                // The toggle is flipped once per press edge, so holding Y does not make the score
                // view flicker.
                if ( input.GamePads[ ( int ) players[ 0 ] ].Buttons.Y == ButtonState.Pressed &&
                    input.PrevGamePads[ ( int ) players[ 0 ] ].Buttons.Y == ButtonState.Released )
                {
                    showCombinedScore = !showCombinedScore;
                }
            }

            //do check for button press here
            if ( GameState.State == GameStates.BetweenLevels )
            {
                if ( ( input.GamePads[ ( int ) players[ 0 ] ].Buttons.A == ButtonState.Pressed &&
                    input.PrevGamePads[ ( int ) players[ 0 ] ].Buttons.A == ButtonState.Released )
                    ||
                    ( input.GamePads[ ( int ) players[ 0 ] ].Buttons.Start == ButtonState.Pressed &&
                    input.PrevGamePads[ ( int ) players[ 0 ] ].Buttons.Start == ButtonState.Released ) )
                {
                    // A or Start moves to the next level index.
                    ROILibrary.GameLevel.getInstance().AdvanceToLevel( ROILibrary.GameLevel.getInstance().LevelIndex + 1 );
                }
            }
            else if ( GameState.State == GameStates.GameOver )
            {
                if ( input.GamePads[ ( int ) players[ 0 ] ].Buttons.X == ButtonState.Pressed &&
                    input.PrevGamePads[ ( int ) players[ 0 ] ].Buttons.X == ButtonState.Released )
                {
                    // X retries by reloading the current level index.
                    ROILibrary.GameLevel.getInstance().AdvanceToLevel( ROILibrary.GameLevel.getInstance().LevelIndex );
                }
            }
        }

        protected override void Draw( GameTime gameTime )
        {
            graphics.GraphicsDevice.Clear( Color.Black );
            // Title screen draws instead of game
            if ( GameState.State == GameStates.StartMenu )
            {
                // The start menu shows either the controls image or the splash image, never the
                // level.
                if ( showTutorial ) { DrawTutorial( gameTime ); }
                else
                {
                    spriteBatch.Begin( SpriteBlendMode.AlphaBlend, SpriteSortMode.BackToFront, SaveStateMode.None );
                    // The origin and position are both screenCenter, so the image's top-left
                    // corner is at (0, 0). It is drawn unscaled, filling 1280x720 when the texture
                    // is that size.
                    spriteBatch.Draw( splashScreen, screenCenter, null, Color.White, 0f, screenCenter, 1f, SpriteEffects.None, 0f );
                    spriteBatch.End();
                }
            }
            else if ( GameState.State != GameStates.TrialModeOver )
            {
                // Every other state except trial-over draws the level first, so the pause,
                // tutorial, between-levels, game-over and credits screens sit on top of it.
                ROILibrary.GameLevel.getInstance().Draw( gameTime, spriteBatch );
            }

            // StartMenu and InPlay have no case here and get no overlay.
            switch ( GameState.State )
            {
                // Draw pause screen
                case GameStates.Paused:
                {
                    DrawPauseScreen( gameTime );
                    break;
                }
                // Draw win screen
                case GameStates.BetweenLevels:
                {
                    DrawLevelAdvanceScreen( gameTime );
                    break;
                }
                // Draw game over screen
                case GameStates.GameOver:
                {
                    DrawGameOver( gameTime );
                    break;
                }
                case GameStates.Tutorial:
                {
                    DrawTutorial( gameTime );
                    break;
                }
                case GameStates.TrialModeOver:
                {
                    DrawUpsell( gameTime );
                    break;
                }
                case GameStates.GameEnded:
                {
                    DrawCredits( gameTime );
                    break;
                }
            } 
            
            // Runs last, so any drawable components render over the screens drawn above.
            base.Draw( gameTime );
        }

        /// <summary>
        /// Three batches in turn: the dimmer with alpha blending, the overlay added on top with
        /// additive blending, then the text with alpha blending. Each needs its own Begin and End
        /// because the blend mode is fixed per batch.
        /// </summary>
        public void DrawPauseScreen( GameTime gameTime )
        {
            spriteBatch.Begin( SpriteBlendMode.AlphaBlend, SpriteSortMode.FrontToBack, SaveStateMode.None );

            // The origin is the texture's center and the scale is 2, so it covers twice its own
            // width and height around the screen center.
            spriteBatch.Draw( screenDimmer, screenCenter, null, Color.White, 0, new Vector2( screenDimmer.Width / 2, screenDimmer.Height / 2 ), 2, SpriteEffects.None, 0f );

            spriteBatch.End();

            spriteBatch.Begin( SpriteBlendMode.Additive, SpriteSortMode.FrontToBack, SaveStateMode.SaveState );

            spriteBatch.Draw( overlay, screenCenter, null, Color.White, 0, new Vector2( overlay.Width / 2, overlay.Height / 2 ),1, SpriteEffects.None, 0f );

            spriteBatch.End();

            spriteBatch.Begin( SpriteBlendMode.AlphaBlend, SpriteSortMode.FrontToBack, SaveStateMode.None );

            // The origin is half the measured string size, so X is the text's horizontal center
            // and scaling grows it about that point. The Y values are fixed pixel rows.
            spriteBatch.DrawString( spriteFont, "Paused", new Vector2( screenCenter.X, 190 ), Color.White, 0, 
                spriteFont.MeasureString("Paused") / 2, 1, SpriteEffects.None, 1f );

            spriteBatch.DrawString( spriteFont, "Press * or >", new Vector2( screenCenter.X, 280 ), Color.White, 0,
                spriteFont.MeasureString( "Press * or >" ) / 2, 0.65f, SpriteEffects.None, 1f );

            spriteBatch.DrawString( spriteFont, "To Resume", new Vector2( screenCenter.X, 330 ), Color.White, 0,
                spriteFont.MeasureString( "To Resume" ) / 2, 0.65f, SpriteEffects.None, 1f );

            spriteBatch.DrawString( spriteFont, "Press \" To", new Vector2( screenCenter.X, 415 ), Color.White, 0,
                spriteFont.MeasureString( "Press \" To" ) / 2, 0.65f, SpriteEffects.None, 1f );

            spriteBatch.DrawString( spriteFont, "View Controls", new Vector2( screenCenter.X, 465 ), Color.White, 0,
                spriteFont.MeasureString( "View Controls" ) / 2, 0.65f, SpriteEffects.None, 1f );

            spriteBatch.DrawString( spriteFont, "Press + To Quit", new Vector2( screenCenter.X, 540 ), Color.White, 0,
                spriteFont.MeasureString( "Press + To Quit" ) / 2, 0.65f, SpriteEffects.None, 1f );

            spriteBatch.End();
        }

        public void DrawTutorial( GameTime gameTime )
        {
            spriteBatch.Begin( SpriteBlendMode.AlphaBlend, SpriteSortMode.FrontToBack, SaveStateMode.None );

            // The same top-left placement as the splash image: position and origin are both
            // screenCenter.
            spriteBatch.Draw( controls, screenCenter, null, Color.White, 0, screenCenter, 1, SpriteEffects.None, 0f );

            spriteBatch.End();
        }

        public void DrawCredits( GameTime gameTime )
        {
            spriteBatch.Begin( SpriteBlendMode.AlphaBlend, SpriteSortMode.FrontToBack, SaveStateMode.None );

            // The credits image is drawn unscaled from (0, 0), with the combined score text laid
            // over it near the bottom.
            spriteBatch.Draw( credits, screenCenter, null, Color.White, 0, screenCenter, 1, SpriteEffects.None, 0f );

            // The negative float components are clamped to 0, so the text is opaque black. The
            // score string is fetched twice, once to draw and once to measure.
            spriteBatch.DrawString( spriteFont, ROILibrary.GameLevel.CombinedScoreString(), new Vector2( screenCenter.X, 580 ), new Color( -1f, -1f, -1f, 1f ), 0,
                spriteFont.MeasureString( ROILibrary.GameLevel.CombinedScoreString() ) / 2, 0.5f, SpriteEffects.None, 1f );

            spriteBatch.End();
        }
        public void DrawUpsell( GameTime gameTime )
        {
            spriteBatch.Begin( SpriteBlendMode.AlphaBlend, SpriteSortMode.FrontToBack, SaveStateMode.None );

            // The upsell image is the only thing drawn on the trial-over screen, since Draw skips
            // the level in that state.
            spriteBatch.Draw( upsell, screenCenter, null, Color.White, 0, screenCenter, 1, SpriteEffects.None, 0f );

            spriteBatch.End();
        }

        public void DrawLevelAdvanceScreen( GameTime gameTime )
        {
            spriteBatch.Begin( SpriteBlendMode.AlphaBlend, SpriteSortMode.FrontToBack, SaveStateMode.None );

            // The same dim, additive overlay and text layering as the pause screen, here showing
            // the level's status string at a smaller scale.
            spriteBatch.Draw( screenDimmer, screenCenter, null, Color.White, 0, new Vector2( screenDimmer.Width / 2, screenDimmer.Height / 2 ), 2, SpriteEffects.None, 0f );

            spriteBatch.End();

            spriteBatch.Begin( SpriteBlendMode.Additive, SpriteSortMode.FrontToBack, SaveStateMode.SaveState );

            spriteBatch.Draw( overlay, screenCenter, null, Color.White, 0, new Vector2( overlay.Width / 2, overlay.Height / 2 ), 1, SpriteEffects.None, 0f );

            spriteBatch.End();

            spriteBatch.Begin( SpriteBlendMode.AlphaBlend, SpriteSortMode.FrontToBack, SaveStateMode.None );

            spriteBatch.DrawString( spriteFont, "Success", new Vector2( screenCenter.X, 200 ), Color.White, 0,
                spriteFont.MeasureString( "Success" ) / 2, 1, SpriteEffects.None, 1f );

            // The status string is fetched twice, once for drawing and once to center it.
            spriteBatch.DrawString( spriteFont, ROILibrary.GameLevel.getInstance().GetStatusString(), new Vector2( screenCenter.X, 335 ), Color.White, 0,
                spriteFont.MeasureString( ROILibrary.GameLevel.getInstance().GetStatusString() ) / 2, 0.4f, SpriteEffects.None, 1f );

            spriteBatch.DrawString( spriteFont, "Press * or #", new Vector2( screenCenter.X, 450 ), Color.White, 0,
                spriteFont.MeasureString( "Press * or #" ) / 2, 0.65f, SpriteEffects.None, 1f );

            spriteBatch.DrawString( spriteFont, "To Continue", new Vector2( screenCenter.X, 525 ), Color.White, 0,
                spriteFont.MeasureString( "To Continue" ) / 2, 0.65f, SpriteEffects.None, 1f );

            spriteBatch.End();
        }

        public void DrawGameOver( GameTime gameTime )
        {
            spriteBatch.Begin( SpriteBlendMode.AlphaBlend, SpriteSortMode.FrontToBack, SaveStateMode.None );

            // The same layering as the pause screen, except the overlay is scaled 1.5 times
            // horizontally to fit the wider game-over text.
            spriteBatch.Draw( screenDimmer, screenCenter, null, Color.White, 0, new Vector2( screenDimmer.Width / 2, screenDimmer.Height / 2 ), 2, SpriteEffects.None, 0f );

            spriteBatch.End();

            spriteBatch.Begin( SpriteBlendMode.Additive, SpriteSortMode.FrontToBack, SaveStateMode.SaveState );

            spriteBatch.Draw( overlay, screenCenter, null, Color.White, 0, new Vector2( overlay.Width / 2, overlay.Height / 2 ), new Vector2( 1.5f, 1f ), SpriteEffects.None, 0f );

            spriteBatch.End();

            spriteBatch.Begin( SpriteBlendMode.AlphaBlend, SpriteSortMode.FrontToBack, SaveStateMode.None );

            spriteBatch.DrawString( spriteFont, "Game Over", new Vector2( screenCenter.X, 200 ), Color.White, 0,
                spriteFont.MeasureString( "Game Over" ) / 2, 0.85f, SpriteEffects.None, 1f );

            // Picks between the combined score across levels and the current level's status,
            // according to the toggle set in Update.
            if ( showCombinedScore )
            {
                spriteBatch.DrawString( spriteFont, ROILibrary.GameLevel.CombinedScoreString(), new Vector2( screenCenter.X, 345 ), Color.White, 0,
                spriteFont.MeasureString( ROILibrary.GameLevel.CombinedScoreString() ) / 2, 0.4f, SpriteEffects.None, 1f );
            }
            else
            {
                spriteBatch.DrawString( spriteFont, ROILibrary.GameLevel.getInstance().GetStatusString(), new Vector2( screenCenter.X, 340 ), Color.White, 0,
                spriteFont.MeasureString( ROILibrary.GameLevel.getInstance().GetStatusString() ) / 2, 0.4f, SpriteEffects.None, 1f );
            }

            // Both prompts are drawn at half scale and centered on the screen's X.
            spriteBatch.DrawString( spriteFont, "Press + To Quit Or = To Retry", new Vector2( screenCenter.X, 480 ), Color.White, 0,
                spriteFont.MeasureString( "Press + To Quit Or = To Retry" ) / 2, 0.5f, SpriteEffects.None, 1f );

            spriteBatch.DrawString( spriteFont, "Press \" To Toggle Score Mode", new Vector2( screenCenter.X, 530 ), Color.White, 0,
                spriteFont.MeasureString( "Press \" To Toggle Score Mode" ) / 2, 0.5f, SpriteEffects.None, 1f );

            spriteBatch.End();
            }


        }
}
