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
using System.Xml.Serialization;
using System.IO;
using Microsoft.Xna.Framework.Storage;
#endregion

namespace QTEChamp002
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public class Game1 : Microsoft.Xna.Framework.Game
    {
        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;
        SpriteFont Consolas;
        SpriteFont Impact;
        SpriteFont Aparajita;
        SpriteFont AparajitaRegular;
        SpriteFont MSUIGothic;

        /// <summary>
        /// Chooses which screen Update and Draw handle. It is set to Suspended while GameStateTwo
        /// runs the countdown, so that the two switches do not both drive the same frame.
        /// </summary>
        GameState1 GameStateOne;
        GameState2 GameStateTwo;
        /// <summary>
        /// WaitingForInput until HandleInput sees a press that began this update, then
        /// InputReceived until updateGameplay has judged that press and set it back.
        /// </summary>
        InputState1 InputStateOne;

        /// <summary>
        /// Which prompt of the round is live: One to Three index rValue[0] to rValue[2]. Prepare
        /// makes the next updateGameplay call build a fresh round.
        /// </summary>
        Phase PhasePosition;
        /// <summary>
        /// Each menu enum below is Suspended while its panel is hidden. updateMainMenu and
        /// drawMainMenu act on whichever panel's value is not Suspended.
        /// </summary>
        Root root;
        Play play;
        Stats stats;
        Quit quit;

        Random random;

        PlayerIndex controllingPlayer = PlayerIndex.One; //xbox

        /// <summary>
        /// The current round. Slots 0 to 2 hold prompt codes 1 to 10 (A, B, X, Y, up, down, left,
        /// right, left shoulder, right shoulder, the same codes HandleInput writes to response).
        /// Slot 3 holds how many of those prompts the round uses, from 1 to 3.
        /// </summary>
        int[] rValue;
        /// <summary>
        /// Code of the last fresh press from HandleInput, compared with rValue at the current
        /// phase. It is set back to 0 when a new prompt or round begins, and 0 matches no prompt
        /// code.
        /// </summary>
        int response;

        /// <summary>
        /// One more than the hearts drawn, because the heart loops run lives - 1 times. A miss or
        /// timeout takes one, and when the result pause ends with lives at 1 the game is over.
        /// Normal's 4 therefore shows three hearts and Intense's 2 shows one.
        /// </summary>
        int lives;

        /// <summary>
        /// Seconds the result pause lasts, counted from previousGameTime: 3 after a miss or
        /// timeout, 1 after a finished round, and 0 in FastFwd.
        /// </summary>
        int pauseForTime;

        /// <summary>
        /// Milliseconds between removals of one TimerBar character. Update removes at most one per
        /// call, so any value shorter than an update's step, such as the 1 and 0 used from level 2
        /// on, means one character per update.
        /// </summary>
        int TimerModifier;

        /// <summary>
        /// Points needed to leave the current level. LevelUp sets points back to 0, and the
        /// progress bar shows points / pointGoal as a percentage.
        /// </summary>
        int pointGoal;

        Texture2D QTElogo;
        Texture2D selector;

        Texture2D headscore;
        Texture2D headhiscore;
        Texture2D headlastscore;

        Texture2D A;
        Texture2D B;
        Texture2D X;
        Texture2D Y;
        Texture2D UP;
        Texture2D DOWN;
        Texture2D LEFT;
        Texture2D RIGHT;
        Texture2D LB;
        Texture2D RB;
        Texture2D Marker;
        Texture2D progressBar;

        Texture2D heart;

        Texture2D crown1;
        Texture2D crown2;
        Texture2D crown3;

        /// <summary>
        /// Snapshot pair shared by the menus, the game over screen and HandleInput for press-edge
        /// detection. Each reader rolls current into previous before reading, so only one of them
        /// should roll it per frame.
        /// </summary>
        GamePadState previousGamePadState;
        GamePadState currentGamePadState;
        /// <summary>
        /// Separate snapshot pair used only by checkPauseKey, so pause toggling does not consume
        /// the presses the other handlers look for.
        /// </summary>
        GamePadState previousGamePadState2;
        GamePadState currentGamePadState2;

        /// <summary>
        /// Time left for the live prompt, kept as a row of 'I' characters and drawn in the Impact
        /// font. Its length is both the timer and the bonus added to score on a correct press.
        /// </summary>
        string TimerBar;

        /// <summary>
        /// Start of the current timing interval: the last bar tick, the last judged round result,
        /// or the moment the countdown was launched, depending on the state.
        /// </summary>
        TimeSpan previousGameTime;
        /// <summary>
        /// Moment the level banner started; drawGameplay flashes the banner relative to it.
        /// </summary>
        TimeSpan tempGameTime;
        /// <summary>
        /// Moment of the last beep, so drawGameplay can space beeps apart while a prompt is live.
        /// </summary>
        TimeSpan beepTime;
        /// <summary>
        /// While true, HandleInput ignores presses and the bar stops. Update clears it once
        /// pauseForTime seconds have passed and rebuilds the round.
        /// </summary>
        bool pauseForResultDisplay;
        /// <summary>
        /// Makes drawGameplay flash the level banner for 3.5 seconds from tempGameTime.
        /// </summary>
        bool levelchanged;

        bool playonce;
        bool paused;
        /// <summary>
        /// Shows "Loading Scores..." on the root menu. It is cleared in Update once the storage
        /// selector flow completes, and in DoLoad.
        /// </summary>
        bool loadingScores;

        /// <summary>
        /// flicker is |sin(1.3 * flickerRate)|, recomputed each update. Prompts are drawn only
        /// while it is below 0.95, which makes them blink.
        /// </summary>
        float flicker;
        float flickerRate;
        /// <summary>
        /// Both hold points / pointGoal * 100. progress offsets the marker along the bar and
        /// barLength scales the fill, each from 0 to 100 canvas units.
        /// </summary>
        float progress;
        float barLength;

        SoundEffect beep;
        SoundEffect success;
        SoundEffect fail;
        SoundEffect levelup;
        SoundEffect pauseunpause;

        SoundEffect ding;
        SoundEffect money;
        /// <summary>
        /// Kept as instances rather than one-shot plays, so updateGameover can check the tick
        /// loop's State and stop it when the score roll finishes.
        /// </summary>
        SoundEffectInstance payout;

        SoundEffect tick;
        SoundEffectInstance ticking;

        Song menuMusic;
        Song QTE2;
        Song gameovermusic;

        //Sprite Scaling
        Matrix SpriteScale;

        /// <summary>
        /// Colour of the full-length back bar: the level just finished. LevelColor paints the fill,
        /// the timer bar and the level banner of the current level.
        /// </summary>
        Color oldLevelColor;
        Color LevelColor;

        /// <summary>
        /// Current level, starting at 1. It picks the prompt mix, the bar length, the tick interval
        /// and the next pointGoal.
        /// </summary>
        int Level;
        /// <summary>
        /// Correct presses in the current level; LevelUp sets it back to 0. In the tutorial it
        /// selects which step is shown.
        /// </summary>
        int points;
        /// <summary>
        /// Run score. Each correct press adds 1000 plus the characters left in TimerBar.
        /// </summary>
        int score;
        /// <summary>
        /// High score shown at the top. It starts as the mode's top crown score and follows score
        /// once score passes it.
        /// </summary>
        int hiscore;
        /// <summary>
        /// Last score shown at the top right. It is loaded from the mode's table at the start of a
        /// run and set to the final score at game over.
        /// </summary>
        int lastscore;

        /// <summary>
        /// Crown table for Normal, with Score1 the highest (first crown) and Score3 the lowest.
        /// drawGameplay compares the live score against it to set awardlevel, and updateGameover
        /// inserts a qualifying score.
        /// </summary>
        int yNormalScore3;
        int yNormalScore2;
        int yNormalScore1;
        int yNormalLastScore;

        /// <summary>
        /// Crown table and last score for Intense, used the same way as Normal's.
        /// </summary>
        int yIntenseScore3;
        int yIntenseScore2;
        int yIntenseScore1;
        int yIntenseLastScore;

        /// <summary>
        /// Crown table and last score for FastFwd, used the same way as Normal's.
        /// </summary>
        int yFastFwdScore3;
        int yFastFwdScore2;
        int yFastFwdScore1;
        int yFastFwdLastScore;

        /// <summary>
        /// Crown table and last score for WTF, used the same way as Normal's.
        /// </summary>
        int yWTFScore3;
        int yWTFScore2;
        int yWTFScore1;
        int yWTFLastScore;

        /// <summary>
        /// Y coordinate of the menu selector in canvas units, and also the menu selection itself.
        /// Values are 45 and 60 for Play and Quit at the root, 35 to 75 in steps of 10 for the five
        /// modes, and 72, 83 and 94 for the pause rows.
        /// </summary>
        int selectionposition = 45;

        /// <summary>
        /// Makes the payout sound play once per game over; updateGameplayStart resets it.
        /// </summary>
        bool playedalready;

        /// <summary>
        /// 0 when no crown is reached; otherwise the best crown reached this game, with 1 as the
        /// top. It is set while gameplay is drawn.
        /// </summary>
        int awardlevel;

        /// <summary>
        /// Handle from StorageDevice.BeginShowSelector. Update polls it while GameSaveRequested is
        /// true.
        /// </summary>
        IAsyncResult result;       

        /// <summary>
        /// Save record written as XML by XmlSerializer from its public fields: a last score and
        /// three crown scores for each of the four scored modes, plus two general fields.
        /// </summary>
        public struct SaveGameData
        {
            public int MyLastScore;
            public int MyHiScore;

            public int NormalScore3;
            public int NormalScore2;
            public int NormalScore1;
            public int NormalLastScore;

            public int IntenseScore3;
            public int IntenseScore2;
            public int IntenseScore1;
            public int IntenseLastScore;

            public int FastFwdScore3;
            public int FastFwdScore2;
            public int FastFwdScore1;
            public int FastFwdLastScore;

            public int WTFScore3;
            public int WTFScore2;
            public int WTFScore1;
            public int WTFLastScore;
        }

        object stateobj;

        /// <summary>
        /// True from the call to BeginShowSelector until Update has handled its completion.
        /// updatePressStart checks it so that a second selector is not opened meanwhile.
        /// </summary>
        bool GameSaveRequested = false;
        /// <summary>
        /// Null until a device is chosen; loads and saves happen only when it is non-null and
        /// connected.
        /// </summary>
        StorageDevice SelectedDevice;
        /// <summary>
        /// Set at the start of each run and on an immediate game over. updateGameover clears it
        /// after recording and saving the run's scores once.
        /// </summary>
        bool ReadyUpASave = true;

        /// <summary>
        /// Score shown on the game over screen. drawGameover counts it up toward score, and
        /// updateGameover plays sounds according to whether it has caught up.
        /// </summary>
        int rollingScore;

        /// <summary>
        /// Asks for a 1280x720 back buffer. WindowScaler maps the 256-unit drawing space onto it,
        /// giving a scale of 5 at this width.
        /// </summary>
        public Game1()
        {
            graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";

            graphics.PreferredBackBufferWidth = 1280;
            graphics.PreferredBackBufferHeight = 720;
        }

        /// <summary>
        /// Allows the game to perform any initialization it needs to before starting to run.
        /// This is where it can query for any required services and load any non-graphic
        /// related content.  Calling base.Initialize will enumerate through any components
        /// and initialize them as well.
        /// </summary>
        protected override void Initialize()
        {
            // Registers gamer services, which the Gamer.SignedInGamers and Guide calls throughout
            // this class rely on.
            Components.Add(new GamerServicesComponent(this));

            // Starts on the press-start screen with the countdown and input states idle and the
            // round marked for preparation.
            this.GameStateOne = GameState1.PressStart;
            this.GameStateTwo = GameState2.Suspended;
            this.PhasePosition = Phase.Prepare;
            this.InputStateOne = InputState1.Suspended;
            this.root = Root.Play;
            random = new Random();
            rValue = new int[4];
            response = 0;
            // Placeholder run values; updateGameplayStart sets the real per-mode values before
            // each run.
            lives = 4;
            pauseForTime = 1;
            TimerModifier = 0;
            TimerBar = "";
            pauseForResultDisplay = false;
            playonce = true;
            paused = false;
            // The root menu shows its loading text until Update finishes the storage selector
            // flow.
            this.loadingScores = true;

            playedalready = false;

            //Progress Bar
            flickerRate = 0;
            flicker = 0;
            progress = 0;
            barLength = 0;

            LevelColor = Color.White;

            Level = 1;
            points = 0;
            rollingScore = 0;
            score = 0;
            hiscore = 0;
            awardlevel = 0;

            //Scores
            yNormalScore3 = 50000;
            // Default crown tables, the same values DoCreate writes into a new save: 150000,
            // 100000 and 50000 for the three crowns and 1000 as the last score. They stay in use
            // when no save is loaded.
            yNormalScore2 = 100000;
            yNormalScore1 = 150000;
            yNormalLastScore = 1000;

            yIntenseScore3 = 50000;
            yIntenseScore2 = 100000;
            yIntenseScore1 = 150000;
            yIntenseLastScore = 1000;

            yFastFwdScore3 = 50000;
            yFastFwdScore2 = 100000;
            yFastFwdScore1 = 150000;
            yFastFwdLastScore = 1000;

            yWTFScore3 = 50000;
            yWTFScore2 = 100000;
            yWTFScore1 = 150000;
            yWTFLastScore = 1000;

            ReadyUpASave = true;

            // Recomputes the sprite scale whenever the graphics device resets, so the canvas keeps
            // filling the back buffer width.
            graphics.GraphicsDevice.DeviceReset +=
    new EventHandler<System.EventArgs>(WindowScaler);


            base.Initialize();
        }

        /// <summary>
        /// Scales both axes by viewport width / 256, so every Draw call works in a 256-unit-wide
        /// canvas. At 1280 pixels the factor is 5 and the 720-pixel height spans 144 units, which
        /// is why screen centres are drawn at x 128.
        /// </summary>
        private void WindowScaler(object sender, EventArgs e)
        {
            float x = graphics.GraphicsDevice.Viewport.Width / 256f;
            this.SpriteScale = Matrix.CreateScale(x, x, 1f);
        }



        /// <summary>
        /// LoadContent will be called once per game and is the place to load
        /// all of your content.
        /// </summary>
        protected override void LoadContent()
        {
            // Create a new SpriteBatch, which can be used to draw textures.
            spriteBatch = new SpriteBatch(GraphicsDevice);

            Impact = Content.Load<SpriteFont>("Fonts/Impact");
            Aparajita = Content.Load<SpriteFont>("Fonts/Aparajita");
            MSUIGothic = Content.Load<SpriteFont>("Fonts/MSUIGothic");

            //Loaded
            QTElogo = Content.Load<Texture2D>("Images/QTElogo");
            selector = Content.Load<Texture2D>("Images/selector");

            headscore = Content.Load<Texture2D>("Images/headscore");
            headhiscore = Content.Load<Texture2D>("Images/headhiscore");
            headlastscore = Content.Load<Texture2D>("Images/headlastscore");

            A = Content.Load<Texture2D>("Images/a_button");
            B = Content.Load<Texture2D>("Images/b_button");
            X = Content.Load<Texture2D>("Images/x_button");
            Y = Content.Load<Texture2D>("Images/y_button");
            UP = Content.Load<Texture2D>("Images/up_arrow");
            DOWN = Content.Load<Texture2D>("Images/down_arrow");
            LEFT = Content.Load<Texture2D>("Images/left_arrow");
            RIGHT = Content.Load<Texture2D>("Images/right_arrow");
            LB = Content.Load<Texture2D>("Images/left_shoulder");
            RB = Content.Load<Texture2D>("Images/right_shoulder");
            Marker = Content.Load<Texture2D>("Images/progress_marker");
            progressBar = Content.Load<Texture2D>("Images/progress_bar");

            heart = Content.Load<Texture2D>("Images/heart");

            crown1 = Content.Load<Texture2D>("Images/crown1");
            crown2 = Content.Load<Texture2D>("Images/crown2");
            crown3 = Content.Load<Texture2D>("Images/crown3");

            beep = Content.Load<SoundEffect>("Sounds/beep");
            success = Content.Load<SoundEffect>("Sounds/success");
            fail = Content.Load<SoundEffect>("Sounds/fail");
            levelup = Content.Load<SoundEffect>("Sounds/levelup");
            pauseunpause = Content.Load<SoundEffect>("Sounds/pauseunpause");
            tick = Content.Load<SoundEffect>("Sounds/tick");
            ding = Content.Load<SoundEffect>("Sounds/ding");
            money = Content.Load<SoundEffect>("Sounds/money");

            // Instances let the tick loop be started, queried and stopped, and let the payout be
            // played as a single tracked sound.
            ticking = tick.CreateInstance();
            payout = money.CreateInstance();

            menuMusic = Content.Load<Song>("Sounds/menuMusic");
            QTE2 = Content.Load<Song>("Sounds/QTE2");
            gameovermusic = Content.Load<Song>("Sounds/gameovermusic");

            // Music volume 0.2; the menu paths that restart the menu music set the same value.
            MediaPlayer.Volume = 0.2f;

            //Scaling Init
            float x = graphics.GraphicsDevice.Viewport.Width / 256f;
            // Same computation as WindowScaler, so the scale is set before the first Draw without
            // waiting for a device reset.
            SpriteScale = Matrix.CreateScale(x, x, 1f);

            // Menu music loops until a run starts or the game over music replaces it.
            MediaPlayer.Play(menuMusic);
            MediaPlayer.IsRepeating = true;
        }

        /// <summary>
        /// UnloadContent will be called once per game and is the place to unload
        /// all content.
        /// </summary>
        protected override void UnloadContent()
        {
        }

        /// <summary>
        /// Pauses the music, sets paused so that bar ticks, input, prompt drawing and the countdown
        /// all stop, plays the toggle sound, and puts the selector on Resume (72).
        /// </summary>
        public void BeginPause()
        {
            MediaPlayer.Pause();
            paused = true;
            pauseunpause.Play();
            selectionposition = 72;
        }

        /// <summary>
        /// Clears paused and resumes music. It is used by the Start toggle and by the pause menu's
        /// Resume, Restart and B actions.
        /// </summary>
        public void EndPause()
        {
            MediaPlayer.Resume();
            paused = false;
            pauseunpause.Play();
        }

        /// <summary>
        /// Toggles pause when Start is released after being held, which gives one toggle per press.
        /// It uses its own snapshot pair and acts only during gameplay or the countdown.
        /// </summary>
        public void checkPauseKey()
        {
            previousGamePadState2 = currentGamePadState2;
            currentGamePadState2 = GamePad.GetState(controllingPlayer);

            if (currentGamePadState2.Buttons.Start == ButtonState.Released)
            {
                if (previousGamePadState2.Buttons.Start == ButtonState.Pressed)
                {
                    if (this.GameStateOne == GameState1.Gameplay | this.GameStateTwo == GameState2.GameplayStart)
                    {
                        if (paused == false)
                        {
                            BeginPause();
                        }
                        else if (paused == true)
                        {
                            EndPause();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Allows the game to run logic such as updating the world,
        /// checking for collisions, gathering input, and playing audio.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Update(GameTime gameTime)
        {
            // A disconnected pad during play opens the pause menu. The selector is moved to Resume
            // only when it is not already on one of the three pause rows, so a row the player
            // chose stays selected across frames.
            if (this.GameStateOne == GameState1.Gameplay)
            {
                if (GamePad.GetState(controllingPlayer).IsConnected == false)
                {
                    if (selectionposition != 72 & selectionposition != 83 & selectionposition != 94)
                    {
                        selectionposition = 72;
                    }
                    paused = true;
                }
            }

            // The same disconnect handling applies during the pre-round countdown.
            if (this.GameStateTwo == GameState2.GameplayStart)
            {
                if (GamePad.GetState(controllingPlayer).IsConnected == false)
                {
                    if (selectionposition != 72 & selectionposition != 83 & selectionposition != 94)
                    {
                        selectionposition = 72;
                    }
                    paused = true;
                }
            }

            // When the controlling pad has no signed-in profile, every screen except the two
            // press-start screens returns to Press Start: all menu panels are suspended, menu
            // music plays and pause is cleared.
            if (GameStateOne != GameState1.PressStart && Gamer.SignedInGamers[controllingPlayer] == null && GameStateOne != GameState1.PressStartQuit)
            {
                this.GameStateOne = GameState1.PressStart;
                this.GameStateTwo = GameState2.Suspended;
                this.play = Play.Suspended;
                this.root = Root.Suspended;
                this.quit = Quit.Suspended;
                MediaPlayer.Play(menuMusic);
                paused = false;
            }

            // Opening the system overlay during play or the countdown shows the pause menu with
            // Resume selected.
            if (Guide.IsVisible == true && GameStateOne == GameState1.Gameplay)
            {
                this.paused = true;
                this.selectionposition = 72;
            }

            if (Guide.IsVisible == true && GameStateTwo == GameState2.GameplayStart)
            {
                this.paused = true;
                this.selectionposition = 72;
            }

            // Runs before the state dispatch, so a Start release changes paused before this
            // frame's screen logic reads it.
            checkPauseKey();

            switch (GameStateOne)
            {
                case GameState1.PressStart:
                    updatePressStart();
                    break;

                case GameState1.MainMenu:
                    updateMainMenu(gameTime);
                    break;

                case GameState1.Gameplay:
                    updateGameplay(gameTime);
                    break;

                case GameState1.Gameover:
                    updateGameover(gameTime);
                    break;

                case GameState1.PressStartQuit:
                    updatePressStartQuit(gameTime);
                    break;
            }

            // GameState2 is handled alongside GameState1. During the countdown GameStateOne is
            // Suspended, so only updateGameplayStart does work.
            switch (GameStateTwo)
            {
                case GameState2.GameplayStart:
                    updateGameplayStart();
                    break;

                case GameState2.PostGameScore:
                    break;
            }

            // flickerRate grows by 0.2 per update, so flicker = |sin(0.26 n)| repeats about every
            // 12 updates. It is at least 0.95 for roughly a fifth of each cycle, so a prompt
            // disappears for about 2 to 3 updates out of every 12.
            flickerRate += 0.2f;
            flicker = (float)Math.Abs(Math.Sin(flickerRate * 1.3f));

            if (paused == false)
            {
                // Bar tick. It runs when TimerModifier ms have passed since previousGameTime, only
                // in Gameplay and outside a result pause. Example: at 30 ms with updates 16.7 ms
                // apart, a character goes every second update.
                if ((gameTime.TotalGameTime - this.previousGameTime >= TimeSpan.FromMilliseconds((double)TimerModifier))
                    & (GameStateOne == GameState1.Gameplay) & pauseForResultDisplay == false)
                {
                    // Removes one character while any remain. The tutorial also takes this branch
                    // because the refill below puts 40 characters back in the same tick that
                    // empties the bar, so its bar is never empty when this check runs.
                    if (TimerBar.Length != 0 || play == Play.Tutorial)
                    {
                        TimerBar = TimerBar.Remove(TimerBar.Length - 1);
                        this.previousGameTime = gameTime.TotalGameTime;
                    }
                    else
                    {

                        // The bar has run out. The condition is true whenever lives is not 1, so a
                        // life is taken in that case, the music stops, the fail sound plays and a
                        // 3-second result pause starts. Whether the game ends is decided when that
                        // pause finishes.
                        if (lives != 1 || lives > 1) //lose a life
                        {
                            lives--;

                            if (MediaPlayer.State == MediaState.Playing)
                            {
                                MediaPlayer.Stop();
                            }

                            fail.Play();

                            // The pause is measured from previousGameTime, which the last
                            // character removal set, so it ends 3 seconds after that tick.
                            pauseForTime = 3;
                            pauseForResultDisplay = true;
                        }
                        else if (lives <= 1) //game over
                        {

                            if (MediaPlayer.State == MediaState.Playing)
                            {
                                MediaPlayer.Stop();
                            }

                            fail.Play();

                            pauseForTime = 3;
                            pauseForResultDisplay = true;
                        }
                    }

                    if (TimerBar.Length == 0 && play == Play.Tutorial)
                    {
                        TimerBar = "IIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIII";
                    }
                }

                // End of the result pause, after pauseForTime seconds from previousGameTime. If
                // lives are down to 1 the game is over; otherwise the round is cleared so that the
                // next updateGameplay call builds a new one.
                if (pauseForResultDisplay == true)
                    if (gameTime.TotalGameTime - this.previousGameTime >= TimeSpan.FromSeconds(this.pauseForTime))
                    {
                        // With no hearts left the game over music plays once, and reaching the top
                        // crown (awardlevel 1) also rings the applause sound.
                        if (lives <= 1) //game over
                        {
                            MediaPlayer.Play(gameovermusic);
                            MediaPlayer.IsRepeating = false;
                            if (awardlevel == 1)
                            {
                                Applause();
                            }

                            GameStateOne = GameState1.Gameover;
                            GameStateTwo = GameState2.Suspended;
                        }
                        // Marks the round for rebuilding and drops the old press, so the next
                        // round starts from a clean response.
                        PhasePosition = Phase.Prepare;
                        response = 0;
                        // Refills the bar to the length for the current level. Level 2 gets the
                        // longest bar, levels 1 and 3 the same one, and from level 4 the bar gets
                        // shorter or stays equal as the level rises.
                        if (Level == 1)
                        {
                            TimerBar = "IIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIII";
                        }

                        if (Level == 2)
                        {

                            TimerBar = "IIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIII";
                        }

                        if (Level == 3)
                        {

                            TimerBar = "IIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIII";
                        }

                        if (Level == 4)
                        {

                            TimerBar = "IIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIII";
                        }

                        if (Level == 5)
                        {

                            TimerBar = "IIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIII";
                        }

                        if (Level == 6)
                        {

                            TimerBar = "IIIIIIIIIIIIIIIIIIIIIIIIIIIIIII";
                        }

                        if (Level == 7)
                        {

                            TimerBar = "IIIIIIIIIIIIIIIIIIIIIIIIIIIIII";
                        }

                        if (Level == 8)
                        {

                            TimerBar = "IIIIIIIIIIIIIIIIIIIIIIIIIIIII";
                        }

                        if (Level == 9)
                        {

                            TimerBar = "IIIIIIIIIIIIIIIIIIIIIIIIIIIII";
                        }

                        if (Level >= 10)
                        {

                            TimerBar = "IIIIIIIIIIIIIIIIIIIIIIIIIIII";
                        }

                        pauseForResultDisplay = false;
                    }
            }

            // Polls the storage selector started from Press Start. Once it completes, a connected
            // device for a non-guest profile first gets a default save if it has none, then the
            // scores are read from it. GameSaveRequested is cleared in either case so a later
            // Press Start can ask again.
            if (GameSaveRequested && result.IsCompleted == true)
            {
                SelectedDevice = StorageDevice.EndShowSelector(result);

                if (SelectedDevice != null && SelectedDevice.IsConnected == true && Gamer.SignedInGamers[controllingPlayer].IsGuest == false)
                {
                    // DoCreate must run first, so that on a device with no save DoLoad reads the
                    // defaults just written instead of returning empty-handed.
                    DoCreate(SelectedDevice);
                    this.loadingScores = true;
                    DoLoad(SelectedDevice);
                }

                GameSaveRequested = false;
                // Cleared in every case, including a cancelled selector or a guest profile, so the
                // root menu stops showing the loading text.
                this.loadingScores = false;
            }

            base.Update(gameTime);
        }

        /// <summary>
        /// This is called when the game should draw itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Draw(GameTime gameTime)
        {
            //0, 0, 8 is blue, sorta
            GraphicsDevice.Clear(Color.FromNonPremultiplied(0, 0, 8, 255));
            // Draws everything in the 256-unit canvas through SpriteScale. Point sampling keeps
            // the enlarged pixels hard-edged, and NonPremultiplied blending matches the
            // Color.FromNonPremultiplied values used for translucent text.
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied, SamplerState.PointClamp, DepthStencilState.Default, RasterizerState.CullNone, null, this.SpriteScale);

            // Pause overlay, drawn under the current screen's own drawing during gameplay or the
            // countdown.
            if ((GameStateOne == GameState1.Gameplay && paused == true) || (GameStateTwo == GameState2.GameplayStart && paused == true))
            {
                spriteBatch.DrawString(Aparajita, "PAUSED", new Vector2(105, 50), Color.White);
                // All three rows are drawn in blue, then the selected row is drawn again in white
                // at the same origin. Leading newlines line it up with its row, matching selector
                // positions 72, 83 and 94.
                spriteBatch.DrawString(MSUIGothic, "Resume\nRestart\nMain Menu", new Vector2(105, 70), Color.FromNonPremultiplied(60, 188, 252, 255));
                spriteBatch.Draw(selector, new Vector2(98, selectionposition), Color.White);

                if (selectionposition == 72)
                {
                    spriteBatch.DrawString(MSUIGothic, "Resume", new Vector2(105, 70), Color.White);
                }
                else if (selectionposition == 83)
                {
                    spriteBatch.DrawString(MSUIGothic, "\nRestart", new Vector2(105, 70), Color.White);
                }
                else if (selectionposition == 94)
                {
                    spriteBatch.DrawString(MSUIGothic, "\n\nMain Menu", new Vector2(105, 70), Color.White);
                }

                // In trial mode, offers the unlock button. While the system overlay is open for a
                // profile without purchase rights, a notice about the account replaces the offer.
                if (Guide.IsTrialMode == true)
                {
                    if (Guide.IsVisible == false)
                    {
                        spriteBatch.DrawString(MSUIGothic, "Y   Unlock Full Game", new Vector2(128, 121), Color.White, 0, new Vector2(MSUIGothic.MeasureString("Y   Unlock Full Game").X / 2, 0), 1, SpriteEffects.None, 1);
                    }
                    else if (Gamer.SignedInGamers[controllingPlayer] != null && Guide.IsVisible == true && Gamer.SignedInGamers[controllingPlayer].Privileges.AllowPurchaseContent == false)
                    {
                        spriteBatch.DrawString(MSUIGothic, "Use a LIVE account that allows purchases.", new Vector2(128, 121), Color.White, 0, new Vector2(MSUIGothic.MeasureString("Use a LIVE account that allows purchases.").X / 2, 0), 1, SpriteEffects.None, 0.9f);
                    }
                }

                // Pause input is handled here, once per Draw and after this frame's Update, so it
                // sees the selectionposition and pad snapshots Update last left.
                updatePauseMenu(gameTime);
            }

            switch (GameStateOne)
            {
                case GameState1.PressStart:
                    drawPressStart();
                    break;

                case GameState1.MainMenu:
                    drawMainMenu();
                    break;

                case GameState1.Gameplay:
                    drawGameplay(gameTime);
                    break;

                case GameState1.Gameover:
                    drawGameover();
                    break;
                case GameState1.PressStartQuit:
                    drawPressStartQuit();
                    break;
            }

            switch (GameStateTwo)
            {
                case GameState2.GameplayStart:
                    drawGameplayStart(gameTime);
                    break;

                case GameState2.PostGameScore:
                    break;
            }

            spriteBatch.End();

            base.Draw(gameTime);
        }

        /// <summary>
        /// Scans all four pads, first for Start and then for A, and makes a pressing pad the
        /// controlling one. Without a signed-in profile it opens sign-in and stays on this screen.
        /// With one, it opens the storage selector once for non-guests and moves to the main menu
        /// with Play selected. Back on any pad opens the quit confirmation.
        /// </summary>
        public void updatePressStart()
        {
            //Xna 4.0 xbox adaptation

            PlayerIndex i;

            // The loop ends early only after a signed-in pad has been accepted. A pad without a
            // profile just opens sign-in, and the loop goes on checking the remaining pads.
            for (i = PlayerIndex.One; i <= PlayerIndex.Four; i++)
            {
                GamePadState currentstate = GamePad.GetState(i);
                if (currentstate.Buttons.Start == ButtonState.Pressed)
                {
                    controllingPlayer = i;

                    if (Gamer.SignedInGamers[controllingPlayer] == null)
                    {
                        Guide.ShowSignIn(1, false); //must have 1 player signed in
                    }
                    else if (Gamer.SignedInGamers[controllingPlayer] != null)
                    {
                        // Opens the storage selector only for a non-guest profile, when no overlay
                        // is showing and no selector request is pending. Update completes the
                        // request on a later frame.
                        if (Gamer.SignedInGamers[controllingPlayer].IsGuest == false && Guide.IsVisible == false && GameSaveRequested == false)
                        {
                            GameSaveRequested = true;

                            result = StorageDevice.BeginShowSelector(controllingPlayer, null, null);
                        }

                        // Seeds the menu's snapshot with the pad's current state. updateMainMenu
                        // then sees the same Start or A as already held and does not act on it
                        // again.
                        currentGamePadState = GamePad.GetState(controllingPlayer);

                        GameStateOne = GameState1.MainMenu;
                        root = Root.Play;
                        selectionposition = 45;
                        break;
                    }
                }
            }

            // Same sign-in and transition handling for A as for Start above.
            for (i = PlayerIndex.One; i <= PlayerIndex.Four; i++)
            {
                GamePadState currentstate = GamePad.GetState(i);
                if (currentstate.Buttons.A == ButtonState.Pressed)
                {
                    controllingPlayer = i;

                    if (Gamer.SignedInGamers[controllingPlayer] == null)
                    {
                        Guide.ShowSignIn(1, false); //must have 1 player signed in
                    }
                    else if (Gamer.SignedInGamers[controllingPlayer] != null)
                    {
                        if (Gamer.SignedInGamers[controllingPlayer].IsGuest == false && Guide.IsVisible == false && GameSaveRequested == false)
                        {
                            GameSaveRequested = true;

                            result = StorageDevice.BeginShowSelector(controllingPlayer, null, null);
                        }

                        currentGamePadState = GamePad.GetState(controllingPlayer);

                        GameStateOne = GameState1.MainMenu;
                        root = Root.Play;
                        selectionposition = 45;
                        break;
                    }
                }
            }

            // Back on any pad opens the quit confirmation. It is checked after the two loops, so
            // in the same frame it overrides a transition they made.
            for (i = PlayerIndex.One; i <= PlayerIndex.Four; i++)
            {
                if (GamePad.GetState(i).Buttons.Back == ButtonState.Pressed)
                {
                    GameStateOne = GameState1.PressStartQuit;
                }
            }
        }

        /// <summary>
        /// Logo and title are centred on x 128 by using half their width, taken from the texture or
        /// MeasureString, as the draw origin.
        /// </summary>
        public void drawPressStart()
        {
            spriteBatch.Draw(QTElogo,
                     new Vector2(128, 20),
                      null,
                    Color.White,
                    0,
                    new Vector2(QTElogo.Width / 2, 0),
                    1,
                    SpriteEffects.None,
                    1);


            spriteBatch.DrawString(Impact, "Press Start", new Vector2(128, 82), Color.FromNonPremultiplied(60, 188, 252, 255), 0, new Vector2(Impact.MeasureString("Press Start").X / 2, 0), 1, SpriteEffects.None, 1);
            // The footer is drawn at 0.6 scale with alpha 100 so it reads as faint small print.
            spriteBatch.DrawString(MSUIGothic, "Music by Dana Vale, Kit Marlow", new Vector2(128, 125), Color.FromNonPremultiplied(255, 255, 255, 100), 0, new Vector2(MSUIGothic.MeasureString("Music by Dana Vale, Kit Marlow").X / 2, 0), .6f, SpriteEffects.None, 1);
        }

        /// <summary>
        /// Handles three panels in order: the root (Play or Quit), the mode list and the quit
        /// confirmation. Input is edge-detected from the shared snapshots. A handler that switches
        /// panels returns at once, so the same press is not also handled by the panel checked next
        /// in this call.
        /// </summary>
        public void updateMainMenu(GameTime gameTime)
        {
            previousGamePadState = currentGamePadState;
            currentGamePadState = GamePad.GetState(controllingPlayer);

            // Root panel, with two rows 15 canvas units apart: Play at 45 and Quit at 60.
            if (root != Root.Suspended)
            {
                // Up on Play wraps to Quit and returns. Otherwise it moves one row up by
                // subtracting 15 and stepping the enum back; with two rows that only happens from
                // Quit.
                if (GamePad.GetState(controllingPlayer).DPad.Up == ButtonState.Pressed)
                {
                    if (previousGamePadState.DPad.Up == ButtonState.Released)
                    {
                        if (root == Root.Play)
                        {
                            selectionposition = 60;
                            root = Root.Quit;
                            return;
                        }
                        else
                        {
                            selectionposition = selectionposition - 15;
                            root--;
                        }
                    }
                }
                // The stick counts as up when it crosses 0.5 from below, and as down when it
                // crosses -0.5, giving one move per push like the D-pad.
                if (GamePad.GetState(controllingPlayer).ThumbSticks.Left.Y >= 0.5f)
                {
                    if (previousGamePadState.ThumbSticks.Left.Y < 0.5f)
                    {
                        if (root == Root.Play)
                        {
                            selectionposition = 60;
                            root = Root.Quit;
                            return;
                        }
                        else
                        {
                            selectionposition = selectionposition - 15;
                            root--;
                        }
                    }
                }

                if (GamePad.GetState(controllingPlayer).DPad.Down == ButtonState.Pressed)
                {
                    if (previousGamePadState.DPad.Down == ButtonState.Released)
                    {
                        if (root == Root.Quit)
                        {
                            selectionposition = 45;
                            root = Root.Play;
                            return;
                        }
                        else
                        {
                            selectionposition = selectionposition + 15;
                            root++;
                        }
                    }
                }
                if (GamePad.GetState(controllingPlayer).ThumbSticks.Left.Y <= -0.5f)
                {
                    if (previousGamePadState.ThumbSticks.Left.Y > -0.5f)
                    {
                        if (root == Root.Quit)
                        {
                            selectionposition = 45;
                            root = Root.Play;
                            return;
                        }
                        else
                        {
                            selectionposition = selectionposition + 15;
                            root++;
                        }
                    }
                }

                // Y opens the marketplace when the profile may buy content and is not a guest, and
                // opens sign-in otherwise.
                if (GamePad.GetState(controllingPlayer).Buttons.Y == ButtonState.Pressed)
                {
                    if (previousGamePadState.Buttons.Y == ButtonState.Released)
                    {
                        if (Gamer.SignedInGamers[controllingPlayer].Privileges.AllowPurchaseContent == true && Gamer.SignedInGamers[controllingPlayer].IsGuest == false)
                        {
                            Guide.ShowMarketplace(controllingPlayer);
                        }
                        else
                        {
                            Guide.ShowSignIn(1, false); //must have 1 player signed in
                        }
                    }
                }

                // Start or A on Play opens the mode list. Trial mode preselects Tutorial (35),
                // since only Tutorial and Normal can be launched there; the full game preselects
                // Normal (45).
                if (GamePad.GetState(controllingPlayer).Buttons.Start == ButtonState.Pressed)
                {
                    if (previousGamePadState.Buttons.Start == ButtonState.Released)
                    {
                        if (root == Root.Play)
                        {
                            if (Guide.IsTrialMode == true)
                            {
                                this.root = Root.Suspended;
                                this.selectionposition = 35;
                                this.play = Play.Tutorial;
                                return;
                            }
                            else
                            {
                                this.root = Root.Suspended;
                                this.selectionposition = 45;
                                this.play = Play.Normal;
                                return;
                            }
                        }
                        else if (root == Root.Quit)
                        {
                            // Quit hides the root panel and shows the confirmation.
                            this.root = Root.Suspended;
                            this.quit = Quit.ConfirmQuit;
                            return;
                        }
                    }
                }
                if (GamePad.GetState(controllingPlayer).Buttons.A == ButtonState.Pressed)
                {
                    if (previousGamePadState.Buttons.A == ButtonState.Released)
                    {
                        if (root == Root.Play)
                        {
                            if (Guide.IsTrialMode == true)
                            {
                                this.root = Root.Suspended;
                                this.selectionposition = 35;
                                this.play = Play.Tutorial;
                                return;
                            }
                            else
                            {
                                this.root = Root.Suspended;
                                this.selectionposition = 45;
                                this.play = Play.Normal;
                                return;
                            }
                        }
                        else if (root == Root.Quit)
                        {
                            this.root = Root.Suspended;
                            this.quit = Quit.ConfirmQuit;
                            return;
                        }
                    }
                }

                // B from the root goes back to Press Start.
                if (GamePad.GetState(controllingPlayer).Buttons.B == ButtonState.Pressed)
                {
                    if (previousGamePadState.Buttons.B == ButtonState.Released)
                    {
                        this.GameStateOne = GameState1.PressStart;
                    }
                }
            }

            // Mode list. Tutorial to WTF are consecutive enum values and are drawn 10 units apart,
            // so play++ or play-- together with selectionposition ±10 keeps selection and enum in
            // step. Example: Normal (45) moved down becomes Intense (55).
            if (play != Play.Suspended)
            {
                // Up on Tutorial wraps to WTF (75), and down on WTF below wraps to Tutorial (35);
                // both return so the other direction's checks don't run.
                if (GamePad.GetState(controllingPlayer).DPad.Up == ButtonState.Pressed)
                {
                    if (previousGamePadState.DPad.Up == ButtonState.Released)
                    {
                        if (play == Play.Tutorial)
                        {
                            selectionposition = 75;
                            play = Play.WTF;
                            return;
                        }
                        else
                        {
                            selectionposition = selectionposition - 10;
                            play--;
                        }
                    }
                }
                if (GamePad.GetState(controllingPlayer).ThumbSticks.Left.Y >= 0.5f)
                {
                    if (previousGamePadState.ThumbSticks.Left.Y < 0.5f)
                    {
                        if (play == Play.Tutorial)
                        {
                            selectionposition = 75;
                            play = Play.WTF;
                            return;
                        }
                        else
                        {
                            selectionposition = selectionposition - 10;
                            play--;
                        }
                    }
                }

                if (GamePad.GetState(controllingPlayer).DPad.Down == ButtonState.Pressed)
                {
                    if (previousGamePadState.DPad.Down == ButtonState.Released)
                    {
                        if (play == Play.WTF)
                        {
                            selectionposition = 35;
                            play = Play.Tutorial;
                            return;
                        }
                        else
                        {
                            selectionposition = selectionposition + 10;
                            play++;
                        }
                    }
                }
                if (GamePad.GetState(controllingPlayer).ThumbSticks.Left.Y <= -0.5f)
                {
                    if (previousGamePadState.ThumbSticks.Left.Y > -0.5f)
                    {
                        if (play == Play.WTF)
                        {
                            selectionposition = 35;
                            play = Play.Tutorial;
                            return;
                        }
                        else
                        {
                            selectionposition = selectionposition + 10;
                            play++;
                        }
                    }
                }

                if (GamePad.GetState(controllingPlayer).Buttons.Y == ButtonState.Pressed)
                {
                    if (previousGamePadState.Buttons.Y == ButtonState.Released)
                    {
                        if (Gamer.SignedInGamers[controllingPlayer].Privileges.AllowPurchaseContent == true && Gamer.SignedInGamers[controllingPlayer].IsGuest == false)
                        {
                            Guide.ShowMarketplace(controllingPlayer);
                        }
                        else
                        {
                            Guide.ShowSignIn(1, false); //must have 1 player signed in
                        }
                    }
                }

                // A launches the selected mode into the countdown. previousGameTime marks the
                // countdown's start, and GameStateTwo hands control to updateGameplayStart and
                // drawGameplayStart.
                if (GamePad.GetState(controllingPlayer).Buttons.A == ButtonState.Pressed)
                {
                    if (previousGamePadState.Buttons.A == ButtonState.Released)
                    {
                        // In trial mode only Tutorial and Normal launch; A on the other modes does
                        // nothing.
                        if (Guide.IsTrialMode == true)
                        {
                            if (play == Play.Tutorial || play == Play.Normal)
                            {
                                // Tutorial runs without gameplay music; the other modes start it
                                // here.
                                if (play != Play.Tutorial)
                                {
                                    MediaPlayer.Play(QTE2);
                                }
                                paused = false;
                                this.GameStateOne = GameState1.Suspended;
                                this.previousGameTime = gameTime.TotalGameTime;
                                this.GameStateTwo = GameState2.GameplayStart;
                            }
                        }
                        else
                        {
                            if (play == Play.Tutorial || play == Play.Normal || play == Play.Intense ||
                                 play == Play.FastFwd || play == Play.WTF)
                            {
                                if (play != Play.Tutorial)
                                {
                                    MediaPlayer.Play(QTE2);
                                }
                                paused = false;
                                this.GameStateOne = GameState1.Suspended;
                                this.previousGameTime = gameTime.TotalGameTime;
                                this.GameStateTwo = GameState2.GameplayStart;
                            }
                        }
                    }
                }

                // B returns to the root with Play selected and hides the mode list.
                if (GamePad.GetState(controllingPlayer).Buttons.B == ButtonState.Pressed)
                {
                    if (previousGamePadState.Buttons.B == ButtonState.Released)
                    {
                        selectionposition = 45;
                        root = Root.Play;
                        play = Play.Suspended;
                    }
                }
            }

            // Quit confirmation: a fresh A closes the game.
            if (quit != Quit.Suspended)
            {
                if (GamePad.GetState(controllingPlayer).Buttons.A == ButtonState.Pressed)
                {
                    if (previousGamePadState.Buttons.A == ButtonState.Released)
                    {
                        this.Exit();
                    }
                }

                // The return to the root happens while B is down; the selector is moved back to
                // the Quit row only on a fresh press.
                if (GamePad.GetState(controllingPlayer).Buttons.B == ButtonState.Pressed)
                {
                    if (previousGamePadState.Buttons.B == ButtonState.Released)
                    {
                        selectionposition = 60;
                    }
                    root = Root.Quit;
                    quit = Quit.Suspended;
                }
            }
        }

        /// <summary>
        /// Called from Draw while paused. Moves the selector over three rows 11 units apart,
        /// wrapping between Resume (72) and Main Menu (94), and acts on A: resume, restart the run
        /// through the countdown, or return to the main menu. B resumes.
        /// </summary>
        public void updatePauseMenu(GameTime gameTime)
        {
            // The snapshots are refreshed only during the countdown. In Gameplay, HandleInput
            // rolls them every update even while paused, and rolling them again here would make
            // previous equal current and hide every new press.
            if (GameStateTwo == GameState2.GameplayStart)
            {
                previousGamePadState = currentGamePadState;
                currentGamePadState = GamePad.GetState(controllingPlayer);
            }

            // Up on Resume wraps to Main Menu; otherwise it moves up one row by subtracting 11.
            // Example: 94 becomes 83 (Restart).
            if (GamePad.GetState(controllingPlayer).DPad.Up == ButtonState.Pressed)
            {
                if (previousGamePadState.DPad.Up == ButtonState.Released)
                {
                    if (selectionposition == 72)
                    {
                        selectionposition = 94;
                        return;
                    }
                    else
                    {
                        selectionposition = selectionposition - 11;
                    }
                }
            }

            if (GamePad.GetState(controllingPlayer).ThumbSticks.Left.Y >= 0.5f)
            {
                if (previousGamePadState.ThumbSticks.Left.Y < 0.5f)
                {
                    if (selectionposition == 72)
                    {
                        selectionposition = 94;
                        return;
                    }
                    else
                    {
                        selectionposition = selectionposition - 11;
                    }
                }
            }

            if (GamePad.GetState(controllingPlayer).DPad.Down == ButtonState.Pressed)
            {
                if (previousGamePadState.DPad.Down == ButtonState.Released)
                {
                    if (selectionposition == 94)
                    {
                        selectionposition = 72;
                        return;
                    }
                    else
                    {
                        selectionposition = selectionposition + 11;
                    }
                }
            }

            if (GamePad.GetState(controllingPlayer).ThumbSticks.Left.Y <= -0.5f)
            {
                if (previousGamePadState.ThumbSticks.Left.Y > -0.5f)
                {
                    if (selectionposition == 94)
                    {
                        selectionposition = 72;
                        return;
                    }
                    else
                    {
                        selectionposition = selectionposition + 11;
                    }
                }
            }

            // Y handling matches the main menu: marketplace when purchases are allowed for a
            // non-guest profile, sign-in otherwise.
            if (GamePad.GetState(controllingPlayer).Buttons.Y == ButtonState.Pressed)
            {
                if (previousGamePadState.Buttons.Y == ButtonState.Released)
                {
                    if (Gamer.SignedInGamers[controllingPlayer].Privileges.AllowPurchaseContent == true && Gamer.SignedInGamers[controllingPlayer].IsGuest == false)
                    {
                        Guide.ShowMarketplace(controllingPlayer);
                    }
                    else
                    {
                        Guide.ShowSignIn(1, false); //must have 1 player signed in
                    }
                }
            }

            if (GamePad.GetState(controllingPlayer).Buttons.A == ButtonState.Pressed)
            {
                if (previousGamePadState.Buttons.A == ButtonState.Released)
                {
                    if (selectionposition == 72)
                    {
                        EndPause();
                        return;
                    }
                    else if (selectionposition == 83)
                    {
                        // Restart stops the music and re-enters the countdown with points and
                        // level reset. updateGameplayStart then resets the rest of the run on each
                        // update of the countdown.
                        MediaPlayer.Stop();

                        paused = false;
                        this.GameStateOne = GameState1.Suspended;
                        this.previousGameTime = gameTime.TotalGameTime;
                        this.GameStateTwo = GameState2.GameplayStart;

                        points = 0;
                        this.Level = 1;
                        EndPause();
                        return;
                    }
                    else if (selectionposition == 94)
                    {
                        // Main Menu leaves the run, restores menu music and its volume, and shows
                        // the root with Play selected.
                        MediaPlayer.Play(menuMusic);
                        MediaPlayer.Volume = 0.2f;
                        paused = false;
                        this.GameStateOne = GameState1.MainMenu;
                        this.GameStateTwo = GameState2.Suspended;
                        points = 0;
                        lives = 2;
                        this.play = Play.Suspended;
                        this.selectionposition = 45;
                        this.root = Root.Play;
                        return;
                    }
                }
            }

            // B is a shortcut for Resume.
            if (GamePad.GetState(controllingPlayer).Buttons.B == ButtonState.Pressed)
            {
                if (previousGamePadState.Buttons.B == ButtonState.Released)
                {
                    EndPause();
                }
            }
        }

        /// <summary>
        /// Draws whichever panels are visible. The root and quit panels show the logo, and
        /// trial-mode purchase text sits near the bottom.
        /// </summary>
        public void drawMainMenu()
        {
            // Offset that pushes the root rows below the logo, so Play is drawn at y 60 and Quit
            // at y 75.
            int drawingpaddingformenucauseofqtlogo = 15;

            if (root != Root.Suspended)
            {
                spriteBatch.Draw(QTElogo,
                     new Vector2(128, 20),
                      null,
                    Color.White,
                    0,
                    new Vector2(QTElogo.Width / 2, 0),
                    1,
                    SpriteEffects.None,
                    1);


                spriteBatch.DrawString(MSUIGothic, Root.Play.ToString(), new Vector2(128, 45 + drawingpaddingformenucauseofqtlogo), Color.FromNonPremultiplied(60, 188, 252, 255), 0, new Vector2(MSUIGothic.MeasureString(Root.Play.ToString()).X / 2, 0), 1.2f, SpriteEffects.None, 1);
                spriteBatch.DrawString(MSUIGothic, Root.Quit.ToString(), new Vector2(128, 60 + drawingpaddingformenucauseofqtlogo), Color.FromNonPremultiplied(60, 188, 252, 255), 0, new Vector2(MSUIGothic.MeasureString(Root.Quit.ToString()).X / 2, 0), 1.2f, SpriteEffects.None, 1);

                // The selected root row is drawn again in white over its blue copy, at
                // selectionposition plus the offset, with the selector 3 units lower beside it.
                spriteBatch.DrawString(MSUIGothic, root.ToString(), new Vector2(128, selectionposition + drawingpaddingformenucauseofqtlogo), Color.White, 0, new Vector2(MSUIGothic.MeasureString(root.ToString()).X / 2, 0), 1.2f, SpriteEffects.None, 1);
                spriteBatch.Draw(selector, new Vector2(110, selectionposition + 3 + drawingpaddingformenucauseofqtlogo), Color.White);

                if (Guide.IsTrialMode == true)
                {
                    if (Guide.IsVisible == false)
                    {
                        spriteBatch.DrawString(MSUIGothic, "Y   Unlock Full Game", new Vector2(128, 115), Color.White, 0, new Vector2(MSUIGothic.MeasureString("Y   Unlock Full Game").X / 2, 0), 1, SpriteEffects.None, 1);
                    }
                    else if (Gamer.SignedInGamers[controllingPlayer] != null && Guide.IsVisible == true && Gamer.SignedInGamers[controllingPlayer].Privileges.AllowPurchaseContent == false)
                    {
                        spriteBatch.DrawString(MSUIGothic, "Use a LIVE account that allows purchases.", new Vector2(128, 115), Color.White, 0, new Vector2(MSUIGothic.MeasureString("Use a LIVE account that allows purchases.").X / 2, 0), 1, SpriteEffects.None, 1);
                    }
                }

                // Shown until the storage selector flow ends in Update.
                if (loadingScores)
                {
                    spriteBatch.DrawString(MSUIGothic, "Loading Scores...", new Vector2(128, 105), Color.Yellow, 0, new Vector2(MSUIGothic.MeasureString("Loading Scores...").X / 2, 0), 1, SpriteEffects.None, 1);
                }
            }

            // Mode labels sit at y 45 to 85. The selected one is drawn again in white at
            // selectionposition + 10, so Tutorial's 35 lands on 45, and the selector is drawn at +
            // 12.
            if (play != Play.Suspended)
            {
                spriteBatch.DrawString(MSUIGothic, "PLAY", new Vector2(32, 25), Color.White);
                spriteBatch.DrawString(MSUIGothic, Play.Tutorial.ToString(), new Vector2(32, 45), Color.FromNonPremultiplied(60, 188, 252, 255));
                spriteBatch.DrawString(MSUIGothic, Play.Normal.ToString(), new Vector2(32, 55), Color.FromNonPremultiplied(60, 188, 252, 255));
                spriteBatch.DrawString(MSUIGothic, Play.Intense.ToString(), new Vector2(32, 65), Color.FromNonPremultiplied(60, 188, 252, 255));
                spriteBatch.DrawString(MSUIGothic, Play.FastFwd.ToString(), new Vector2(32, 75), Color.FromNonPremultiplied(60, 188, 252, 255));
                spriteBatch.DrawString(MSUIGothic, Play.WTF.ToString(), new Vector2(32, 85), Color.FromNonPremultiplied(60, 188, 252, 255));
                spriteBatch.DrawString(MSUIGothic, play.ToString(), new Vector2(32, selectionposition + 10), Color.White);
                spriteBatch.Draw(selector, new Vector2(25, selectionposition + 12), Color.White);

                if (play == Play.Tutorial)
                {
                    spriteBatch.DrawString(MSUIGothic, "Never played before?\nStart here.", new Vector2(100, 45), Color.White);
                }

                // Each scored mode lists its crown table from the top crown down, next to the
                // matching crown icons.
                if (play == Play.Normal)
                {
                    spriteBatch.DrawString(MSUIGothic, "Good Luck Champ!", new Vector2(100, 45), Color.White);
                    spriteBatch.Draw(crown1, new Vector2(100, 67), Color.White);
                    spriteBatch.DrawString(MSUIGothic, yNormalScore1.ToString(), new Vector2(115, 65), Color.White);

                    spriteBatch.Draw(crown2, new Vector2(100, 77), Color.White);
                    spriteBatch.DrawString(MSUIGothic, yNormalScore2.ToString(), new Vector2(115, 75), Color.White);

                    spriteBatch.Draw(crown3, new Vector2(100, 87), Color.White);
                    spriteBatch.DrawString(MSUIGothic, yNormalScore3.ToString(), new Vector2(115, 85), Color.White);
                }

                if (play == Play.Intense)
                {
                    spriteBatch.DrawString(MSUIGothic, "Only 1 life.\nDon't worry, you got this.", new Vector2(100, 45), Color.White);
                    // Modes that trial mode cannot launch carry a notice above their description.
                    if (Guide.IsTrialMode == true)
                    {
                        spriteBatch.DrawString(MSUIGothic, "Unlock Full Game to play this mode", new Vector2(100, 27), Color.Yellow, 0, Vector2.Zero, 0.6f, SpriteEffects.None, 1);
                    }
                    spriteBatch.Draw(crown1, new Vector2(100, 77), Color.White);
                    spriteBatch.DrawString(MSUIGothic, yIntenseScore1.ToString(), new Vector2(115, 75), Color.White);

                    spriteBatch.Draw(crown2, new Vector2(100, 87), Color.White);
                    spriteBatch.DrawString(MSUIGothic, yIntenseScore2.ToString(), new Vector2(115, 85), Color.White);

                    spriteBatch.Draw(crown3, new Vector2(100, 97), Color.White);
                    spriteBatch.DrawString(MSUIGothic, yIntenseScore3.ToString(), new Vector2(115, 95), Color.White);
                }

                if (play == Play.WTF)
                {
                    spriteBatch.DrawString(MSUIGothic, "Everything is reversed!\nThis isn't a fair fight.", new Vector2(100, 45), Color.White);
                    if (Guide.IsTrialMode == true)
                    {
                        spriteBatch.DrawString(MSUIGothic, "Unlock Full Game to play this mode", new Vector2(100, 27), Color.Yellow, 0, Vector2.Zero, 0.6f, SpriteEffects.None, 1);
                    }
                    spriteBatch.Draw(crown1, new Vector2(100, 77), Color.White);
                    spriteBatch.DrawString(MSUIGothic, yWTFScore1.ToString(), new Vector2(115, 75), Color.White);

                    spriteBatch.Draw(crown2, new Vector2(100, 87), Color.White);
                    spriteBatch.DrawString(MSUIGothic, yWTFScore2.ToString(), new Vector2(115, 85), Color.White);

                    spriteBatch.Draw(crown3, new Vector2(100, 97), Color.White);
                    spriteBatch.DrawString(MSUIGothic, yWTFScore3.ToString(), new Vector2(115, 95), Color.White);
                }

                if (play == Play.FastFwd)
                {
                    spriteBatch.DrawString(MSUIGothic, "No breaks.\nNo brakes.", new Vector2(100, 45), Color.White);
                    if (Guide.IsTrialMode == true)
                    {
                        spriteBatch.DrawString(MSUIGothic, "Unlock Full Game to play this mode", new Vector2(100, 27), Color.Yellow, 0, Vector2.Zero, 0.6f, SpriteEffects.None, 1);
                    }
                    spriteBatch.Draw(crown1, new Vector2(100, 77), Color.White);
                    spriteBatch.DrawString(MSUIGothic, yFastFwdScore1.ToString(), new Vector2(115, 75), Color.White);

                    spriteBatch.Draw(crown2, new Vector2(100, 87), Color.White);
                    spriteBatch.DrawString(MSUIGothic, yFastFwdScore2.ToString(), new Vector2(115, 85), Color.White);

                    spriteBatch.Draw(crown3, new Vector2(100, 97), Color.White);
                    spriteBatch.DrawString(MSUIGothic, yFastFwdScore3.ToString(), new Vector2(115, 95), Color.White);
                }

                if (Guide.IsTrialMode == true)
                {
                    if (Guide.IsVisible == false)
                    {
                        spriteBatch.DrawString(MSUIGothic, "Y   Unlock Full Game", new Vector2(128, 115), Color.White, 0, new Vector2(MSUIGothic.MeasureString("Y   Unlock Full Game").X / 2, 0), 1, SpriteEffects.None, 1);
                    }
                    else if (Gamer.SignedInGamers[controllingPlayer] != null && Guide.IsVisible == true && Gamer.SignedInGamers[controllingPlayer].Privileges.AllowPurchaseContent == false)
                    {
                        spriteBatch.DrawString(MSUIGothic, "Use a LIVE account that allows purchases.", new Vector2(128, 115), Color.White, 0, new Vector2(MSUIGothic.MeasureString("Use a LIVE account that allows purchases.").X / 2, 0), 1, SpriteEffects.None, 1);
                    }
                }
            }

            if (stats != Stats.Suspended)
            {

                spriteBatch.DrawString(Aparajita, Stats.HighScores.ToString(), new Vector2(32, 45), Color.Yellow);
                spriteBatch.DrawString(Aparajita, Stats.ClearStats.ToString(), new Vector2(32, 55), Color.Yellow);
                spriteBatch.DrawString(Aparajita, stats.ToString(), new Vector2(32, selectionposition), Color.White);
            }

            // Quit confirmation, drawn with the logo.
            if (quit != Quit.Suspended)
            {

                spriteBatch.Draw(QTElogo,
                     new Vector2(128, 20),
                      null,
                    Color.White,
                    0,
                    new Vector2(QTElogo.Width / 2, 0),
                    1,
                    SpriteEffects.None,
                    1);

                spriteBatch.DrawString(MSUIGothic, "You sure?\n\nA   Quit\nB   Go back", new Vector2(100, 65), Color.Yellow);
            }
        }

        /// <summary>
        /// Two parts. In Phase.Prepare, when not paused, it builds a round into rValue, applies the
        /// level's rules and level-ups, and restarts timing. Then, on every call, it reads input
        /// through HandleInput and judges a received press against rValue at the current phase. A
        /// correct press advances the prompt or finishes the round; a wrong one costs a heart, ends
        /// the game, or is ignored in the tutorial.
        /// </summary>
        public void updateGameplay(GameTime gameTime)
        {
            if (paused == false && PhasePosition == Phase.Prepare)
            {
                // Picks two different codes from 1 to 3 (A, B, X) for slots 0 and 1; the inner
                // loop rerolls slot 1 until it differs from slot 0.
                for (int i = 0; i < 2; i++)
                {
                    rValue[i] = random.Next(1, 4); //3 buttons abx
                    while (rValue[0] == rValue[1])
                    {
                        rValue[1] = random.Next(1, 4);
                    }
                }

                // Clears slots 2 and 3, then fills slot 2 with the code of 1, 2, 3 not yet used: a
                // sum of 3 (1+2) gives 3, 4 (1+3) gives 2, and 5 (2+3) gives 1. Slots 0 to 2 are
                // thus an ordering of A, B and X, and clearing first keeps old values out of the
                // sum.
                rValue.SetValue(0, 2);
                rValue.SetValue(0, 3);
                if (rValue.Sum() == 3)
                {
                    rValue.SetValue(3, 2);
                }
                else if (rValue.Sum() == 4)
                {
                    rValue.SetValue(2, 2);
                }
                else if (rValue.Sum() == 5)
                {
                    rValue.SetValue(1, 2);
                }

                // Default prompt count of 1 to 3; the level rules below may overwrite it.
                rValue[3] = random.Next(1, 4);

                // Above level 3, two randomly chosen slots among 0 to 2 (possibly the same one)
                // get any code from 1 to 10, which brings in Y, arrows and shoulder buttons.
                if (Level > 3)
                {
                    rValue[random.Next(0, 3)] = random.Next(1, 11);
                    rValue[random.Next(0, 3)] = random.Next(1, 11);
                }

                // The tutorial uses single-prompt rounds with a slow 400 ms tick. Its prompts come
                // from the codes drawGameplay writes into rValue[0].
                if (Level == 1 && play == Play.Tutorial)
                {
                    rValue[3] = 1;
                    TimerModifier = 400;
                }

                if (Level == 1 && play != Play.Tutorial)
                {
                    // True only on the first round of a fresh Normal run (no points, a full
                    // 40-character bar and 4 lives), where it starts the level banner.
                    if (points == 0 && TimerBar.Length == 40 && lives == 4)
                    {
                        tempGameTime = gameTime.TotalGameTime;
                        levelchanged = true;
                    }

                    // The first four points are single prompts, then rounds of one or two.
                    if (points < 4)
                    {
                        rValue[3] = 1;
                    }
                    else
                    {
                        rValue[3] = random.Next(1, 3);
                    }

                    // Slow 30 ms ticks for the first three points. In WTF the first prompt is an
                    // arrow (5 to 8), which WTF draws as the opposite arrow.
                    if (points == 0)
                    {
                        TimerModifier = 30;
                        if (play == Play.WTF)
                        {
                            rValue[0] = random.Next(5, 9);
                        }
                    }

                    if (points == 1)
                    {
                        TimerModifier = 30;
                        if (play == Play.WTF)
                        {
                            rValue[0] = random.Next(5, 9);
                        }
                    }

                    if (points == 2)
                    {
                        TimerModifier = 30;
                        if (play == Play.WTF)
                        {
                            rValue[0] = random.Next(5, 9);
                        }
                    }

                    if (points == 3)
                    {
                        TimerModifier = 20;
                    }


                    // From 4 points up to the 62-point goal, ticks every 15 ms.
                    if (points >= 4 && points <= 62)
                    {
                        TimerModifier = 15;
                    }

                    // Between 30 and 50 points every prompt slot is an arrow; the check below
                    // rerolls slots 0 and 1 among arrows again.
                    if (points >= 30 && points <= 50)
                    {
                        rValue[0] = random.Next(5, 9);
                        rValue[1] = random.Next(5, 9);
                        rValue[2] = random.Next(5, 9);
                    }

                    // Between 51 and 62 points one random slot becomes an arrow, and then, below,
                    // one random slot becomes A or B.
                    if (points >= 51 && points <= 62)
                    {
                        rValue[random.Next(0, 3)] = random.Next(5, 9);
                    }

                    if (points >= 30 && points <= 50)
                    {
                        rValue[0] = random.Next(5, 9);
                        rValue[1] = random.Next(5, 9);
                    }

                    if (points > 50 && points <= 62)
                    {
                        rValue[random.Next(0, 3)] = random.Next(1, 3);
                    }


                    // At the 62-point goal the run moves to level 2 with a 31-point goal. The
                    // level checks below are separate ifs, so level 2's block also runs in this
                    // same pass and applies its rules to this round.
                    if (points >= pointGoal)
                    {
                        LevelUp(gameTime);

                        LevelColor = Color.FromNonPremultiplied(247, 209, 00, 255);
                        pointGoal = 31;
                    }
                }

                // Level 2: the longest bar at a 1 ms tick (one character per update), rounds of
                // one or two, and a mix of arrows with A or B.
                if (Level == 2)
                {
                    TimerModifier = 1;

                    rValue[random.Next(0, 3)] = random.Next(5, 9);

                    rValue[3] = random.Next(1, 3);

                    rValue[random.Next(0, 3)] = random.Next(1, 3);
                    rValue[random.Next(0, 3)] = random.Next(5, 9);

                    if (points >= pointGoal)
                    {

                        LevelUp(gameTime);

                        LevelColor = Color.FromNonPremultiplied(140, 24, 00, 255);
                        pointGoal = 93;
                    }
                }

                // Level 3: 0 ms ticks. No later level sets TimerModifier, so this speed lasts for
                // the rest of the run.
                if (Level == 3)
                {
                    TimerModifier = 0;

                    // Codes 1 to 8 (no shoulders) in two random slots; from 30 points a third roll
                    // allows shoulders too.
                    rValue[random.Next(0, 3)] = random.Next(1, 9);
                    rValue[random.Next(0, 3)] = random.Next(1, 9);

                    if (points >= 30)
                    {
                        rValue[random.Next(0, 3)] = random.Next(1, 11);
                    }

                    if (points >= pointGoal)
                    {
                        LevelUp(gameTime);
                        LevelColor = Color.FromNonPremultiplied(36, 166, 00, 255);
                        pointGoal = 62;
                    }
                }

                // Levels 4 to 9 only set goals and colours; their prompt mix comes from the Level
                // > 3 rule above. Goals run 62, 104, 70, 112, 93, 104 and 112 for levels 4 to 10.
                if (Level == 4)
                {
                    if (points >= pointGoal)
                    {

                        LevelUp(gameTime);

                        LevelColor = Color.FromNonPremultiplied(178, 00, 194, 255);
                        pointGoal = 104;
                    }
                }

                if (Level == 5)
                {
                    if (points >= pointGoal)
                    {

                        LevelUp(gameTime);

                        LevelColor = Color.FromNonPremultiplied(244, 154, 12, 255);
                        pointGoal = 70;
                    }
                }

                if (Level == 6)
                {
                    if (points >= pointGoal)
                    {

                        LevelUp(gameTime);

                        LevelColor = Color.FromNonPremultiplied(85, 77, 214, 255);
                        pointGoal = 112;
                    }
                }

                if (Level == 7)
                {
                    if (points >= pointGoal)
                    {

                        LevelUp(gameTime);

                        LevelColor = Color.FromNonPremultiplied(232, 44, 151, 255);
                        pointGoal = 93;
                    }
                }

                if (Level == 8)
                {
                    if (points >= pointGoal)
                    {

                        LevelUp(gameTime);

                        LevelColor = Color.FromNonPremultiplied(33, 168, 252, 255);
                        pointGoal = 104;
                    }
                }

                if (Level == 9)
                {
                    if (points >= pointGoal)
                    {

                        LevelUp(gameTime);

                        LevelColor = Color.FromNonPremultiplied(227, 0, 00, 255);
                        pointGoal = 112;
                    }
                }

                if (Level == 10)
                {
                    if (points >= pointGoal)
                    {

                        LevelUp(gameTime);

                        // From level 10 on, each new level gets a random colour and a 130-point
                        // goal.
                        LevelColor = Color.FromNonPremultiplied(random.Next(0, 256), random.Next(0, 256), random.Next(0, 256), 255);
                        pointGoal = 130;
                    }
                }

                if (Level > 10)
                {
                    if (points >= pointGoal)
                    {

                        LevelUp(gameTime);

                        LevelColor = Color.FromNonPremultiplied(random.Next(0, 256), random.Next(0, 256), random.Next(0, 256), 255);
                        pointGoal = 130;
                    }
                }



                // The round starts: show the first prompt, hide it for this frame through flicker,
                // wait for input, and restart both the bar clock and the beep clock.
                this.PhasePosition = Phase.One;
                flicker = 0.95f;

                this.InputStateOne = InputState1.WaitingForInput;

                this.previousGameTime = gameTime.TotalGameTime;
                this.beepTime = gameTime.TotalGameTime;

                // Music stopped by a miss or timeout restarts here. With no hearts left it is the
                // game over tune; otherwise the looping gameplay tune.
                if (MediaPlayer.State == MediaState.Stopped)
                {
                    if (lives <= 1)
                    {
                        MediaPlayer.Play(gameovermusic);
                    }
                    else
                    {
                        MediaPlayer.Play(QTE2);
                        MediaPlayer.IsRepeating = true;
                    }
                }
            }

            // Runs every call, even while paused, so the shared snapshots stay current for the
            // pause menu.
            HandleInput();

            //check input of player
            if (this.InputStateOne == InputState1.InputReceived)
            {
                //check for miss
                int i = (int)PhasePosition;
                // The press does not match the live prompt.
                if (response != rValue[i])
                {
                    // With lives at 1 the game ends at once, without a result pause. The score
                    // save is re-armed, and applause plays if the top crown was reached.
                    if (lives <= 1) 
                    {
                        ReadyUpASave = true;
                        this.InputStateOne = InputState1.WaitingForInput;

                        if (awardlevel == 1)
                        {
                            Applause();
                        }

                        GameStateOne = GameState1.Gameover;
                        return;
                    }
                    else
                    {
                        // Outside the tutorial a miss takes a heart, stops the music and starts
                        // the 3-second result pause. Update then rebuilds the round, or ends the
                        // game if lives are down to 1.
                        if (play != Play.Tutorial)
                        {
                            lives--;

                            if (MediaPlayer.State == MediaState.Playing)
                            {
                                MediaPlayer.Stop();
                            }

                            fail.Play();

                            // Starts the pause from now, so the 3 seconds count from the miss.
                            previousGameTime = gameTime.TotalGameTime;
                            pauseForResultDisplay = true;
                            pauseForTime = 3;
                            this.InputStateOne = InputState1.WaitingForInput;
                        }
                        
                        // The tutorial ignores wrong presses and waits for the right one.
                        if (play == Play.Tutorial)
                        {
                            this.InputStateOne = InputState1.WaitingForInput;
                            return;
                        }
                    }
                    //if correct
                }
                else if (response == rValue[i])
                {
                    // Not the last prompt of the round: phase index + 1 is still below the prompt
                    // count. Example: count 3 at Phase.Two gives 2, so a third prompt follows.
                    if (((int)PhasePosition + 1) != rValue[3])
                    {
                        success.Play();

                        points++;

                        // Example: 31 points with a 62-point goal gives 50, so the fill reaches
                        // halfway and the marker sits at x 128.
                        progress = (float)points / pointGoal * 100;
                        barLength = (float)points / pointGoal * 100;

                        // Example: pressing with 25 characters left adds 1025.
                        score = score + 1000 + TimerBar.Length;

                        // Trial runs are capped at 88000: the score is clamped, applause plays and
                        // the game ends.
                        if (Guide.IsTrialMode == true)
                        {
                            if (score >= 88000)
                            {
                                score = 88000;
                                Applause();
                                GameStateOne = GameState1.Gameover;
                            }
                        }

                        beepTime = gameTime.TotalGameTime;
                        // Moves to the next prompt with a full bar for the level.
                        PhasePosition++;

                        if (Level == 1)
                        {
                            TimerBar = "IIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIII";
                        }

                        if (Level == 2)
                        {

                            TimerBar = "IIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIII";
                        }

                        if (Level == 3)
                        {

                            TimerBar = "IIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIII";
                        }

                        if (Level == 4)
                        {

                            TimerBar = "IIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIII";
                        }

                        if (Level == 5)
                        {

                            TimerBar = "IIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIII";
                        }

                        if (Level == 6)
                        {

                            TimerBar = "IIIIIIIIIIIIIIIIIIIIIIIIIIIIIII";
                        }

                        if (Level == 7)
                        {

                            TimerBar = "IIIIIIIIIIIIIIIIIIIIIIIIIIIIII";
                        }

                        if (Level == 8)
                        {

                            TimerBar = "IIIIIIIIIIIIIIIIIIIIIIIIIIIII";
                        }

                        if (Level == 9)
                        {

                            TimerBar = "IIIIIIIIIIIIIIIIIIIIIIIIIIIII";
                        }

                        if (Level >= 10)
                        {

                            TimerBar = "IIIIIIIIIIIIIIIIIIIIIIIIIIII";
                        }

                        // Hides the new prompt for a frame, so consecutive prompts read as
                        // separate flashes.
                        flicker = 0.95f;
                        response = 0;
                        this.InputStateOne = InputState1.WaitingForInput;
                    }
                    else if (((int)PhasePosition + 1) == rValue[3])
                    {

                        // Last prompt of the round: scores the same way but then pauses instead of
                        // advancing.
                        points++;


                        score = score + 1000 + TimerBar.Length;

                        if (Guide.IsTrialMode == true)
                        {
                            if (score > 88000)
                            {
                                score = 88000;
                                Applause();
                                GameStateOne = GameState1.Gameover;
                            }
                        }

                        success.Play();

                        progress = (float)points / pointGoal * 100;
                        barLength = (float)points / pointGoal * 100;

                        // The result pause and the next bar are timed from this press.
                        this.previousGameTime = gameTime.TotalGameTime;

                        // A one-second result pause before the next round. FastFwd uses zero
                        // seconds and marks Prepare here, so Update's pause check later in this
                        // same Update clears the pause and the next call builds a new round.
                        if (play != Play.Tutorial)
                        {
                            pauseForResultDisplay = true;
                            pauseForTime = 1;
                            if (play == Play.FastFwd)
                            {
                                pauseForTime = 0;
                                PhasePosition = Phase.Prepare;
                            }
                        }

                        this.InputStateOne = InputState1.WaitingForInput;
                    }

                    // The displayed high score follows the run once the run passes it.
                    if (score > hiscore)
                    {
                        hiscore = score;
                    }
                }
            }
        }

        /// <summary>
        /// Shared applause sound for reaching the top crown.
        /// </summary>
        public void Applause()
        {
            ding.Play();
        }

        /// <summary>
        /// For scored modes, draws the HUD: score headers, the level progress bar, the blinking
        /// prompt, the timer bar, hearts, the level banner and crowns. Along the way it sets
        /// awardlevel and empties TimerBar after a miss. For the tutorial it draws the step text
        /// for the current points and writes that step's expected code into rValue[0], and ends the
        /// tutorial at 15 points.
        /// </summary>
        public void drawGameplay(GameTime gameTime)
        {
            if (play != Play.Tutorial)
            {

                // Centre of the canvas's play area, where prompts appear.
                Vector2 RulerLocation = new Vector2(128, 72);

                spriteBatch.Draw(headhiscore,
                    new Vector2(128, 15),
                    null,
                    Color.White,
                    0,
                    new Vector2((headhiscore.Width / 2), (headhiscore.Height / 2)),
                                1,
                    SpriteEffects.None,
                    1);

                spriteBatch.Draw(headscore, new Vector2(16, 11), Color.White);
                // The last score header and value are right-aligned by subtracting their widths
                // from 256 - 16.
                spriteBatch.Draw(headlastscore, new Vector2(256 - headlastscore.Width - 16, 11), Color.White);

                spriteBatch.DrawString(Aparajita, score.ToString(), new Vector2(16, 17), Color.White);
                spriteBatch.DrawString(Aparajita, hiscore.ToString(), new Vector2(128, 17), Color.White, 0, new Vector2(Aparajita.MeasureString(hiscore.ToString()).X / 2, 0), 1, SpriteEffects.None, 1);
                spriteBatch.DrawString(Aparajita, lastscore.ToString(), new Vector2(256 - Aparajita.MeasureString(lastscore.ToString()).X - 16, 17), Color.White);

                //Line Progress//biggest

                spriteBatch.Draw(progressBar,
                    new Vector2(78, 38),
                    null,
                    oldLevelColor,
                    0,
                    new Vector2(0, 0),
                    new Vector2(100, 2),
                    SpriteEffects.None,
                    1);

                // A 100-unit back bar in the previous level's colour, then the fill scaled to
                // barLength (0 to 100) in the current colour. Both are 2 units tall and start at x
                // 78.
                spriteBatch.Draw(progressBar,
                    new Vector2(78, 38),
                    null,
                    LevelColor,
                    0,
                    new Vector2(0, 0),
                    new Vector2(barLength, 2),
                    SpriteEffects.None,
                    1);

                // The marker's origin is its right edge and vertical middle, so its right side
                // sits at the end of the fill.
                spriteBatch.Draw(Marker,
                    new Vector2(78 + progress, 39),
                    null,
                    Color.White,
                    0,
                    new Vector2(Marker.Width, Marker.Height / 2),
                    1,
                    SpriteEffects.None,
                    1);

                int i = (int)PhasePosition;

                // Prompts are drawn only while one is live and no result is showing. In Prepare,
                // index 3 would read the prompt count.
                if (pauseForResultDisplay == false && PhasePosition != Phase.Prepare)
                {
                    if (flicker < 0.95f && paused == false)
                    {
                        // The ordinary modes draw each code as its own button icon.
                        if (play == Play.Tutorial || play == Play.Normal || play == Play.Intense || play == Play.FastFwd)
                        {
                            if (rValue[i] == 1)
                            {
                                spriteBatch.Draw(A,
                                    RulerLocation,
                                    null,
                                    Color.White,
                                    0,
                                    new Vector2((A.Width / 2), (A.Height / 2)),
                                    1,
                                    SpriteEffects.None,
                                    1);
                            }
                            if (rValue[i] == 2)
                            {
                                spriteBatch.Draw(B,
                                    RulerLocation,
                                    null,
                                    Color.White,
                                    0,
                                    new Vector2((B.Width / 2), (B.Height / 2)),
                                    1,
                                    SpriteEffects.None,
                                    1);
                            }
                            if (rValue[i] == 3)
                            {
                                spriteBatch.Draw(X,
                                    RulerLocation,
                                    null,
                                    Color.White,
                                    0,
                                    new Vector2((X.Width / 2), (X.Height / 2)),
                                    1,
                                    SpriteEffects.None,
                                    1);
                            }
                            if (rValue[i] == 4)
                            {
                                spriteBatch.Draw(Y,
                            RulerLocation,
                            null,
                            Color.White,
                            0,
                            new Vector2((Y.Width / 2), (Y.Height / 2)),
                                    1,
                            SpriteEffects.None,
                            1);
                            }
                            if (rValue[i] == 5)
                            {
                                spriteBatch.Draw(UP,
                            RulerLocation,
                            null,
                            Color.White,
                            0,
                            new Vector2((UP.Width / 2), (UP.Height / 2)),
                                    1,
                            SpriteEffects.None,
                            1);
                            }
                            if (rValue[i] == 6)
                            {
                                spriteBatch.Draw(DOWN,
                            RulerLocation,
                            null,
                            Color.White,
                            0,
                            new Vector2((DOWN.Width / 2), (DOWN.Height / 2)),
                                    1,
                            SpriteEffects.None,
                            1);
                            }
                            if (rValue[i] == 7)
                            {
                                spriteBatch.Draw(LEFT,
                            RulerLocation,
                            null,
                            Color.White,
                            0,
                            new Vector2((LEFT.Width / 2), (LEFT.Height / 2)),
                                    1,
                            SpriteEffects.None,
                            1);
                            }
                            if (rValue[i] == 8)
                            {
                                spriteBatch.Draw(RIGHT,
                            RulerLocation,
                            null,
                            Color.White,
                            0,
                            new Vector2((RIGHT.Width / 2), (RIGHT.Height / 2)),
                                    1,
                            SpriteEffects.None,
                            1);
                            }
                            if (rValue[i] == 9)
                            {
                                spriteBatch.Draw(LB,
                        RulerLocation,
                        null,
                        Color.White,
                        0,
                        new Vector2((LB.Width / 2), (LB.Height / 2)),
                                1,
                        SpriteEffects.None,
                                1);
                            }
                            if (rValue[i] == 10)
                            {
                                spriteBatch.Draw(RB,
                        RulerLocation,
                        null,
                        Color.White,
                        0,
                        new Vector2((RB.Width / 2), (RB.Height / 2)),
                                1,
                        SpriteEffects.None,
                                1);
                            }
                        }
                        //reversed buttons
                        if (play == Play.WTF)
                        {
                            // WTF draws each code as its opposite: A with Y, B with X, up with
                            // down, left with right, LB with RB. HandleInput still maps the
                            // physical buttons, so the player must press the opposite of the icon;
                            // a Y icon expects A.
                            if (rValue[i] == 1)
                            {
                                spriteBatch.Draw(Y,
                            RulerLocation,
                            null,
                            Color.White,
                            0,
                            new Vector2((A.Width / 2), (A.Height / 2)),
                                    1,
                            SpriteEffects.None,
                            1);
                            }

                            if (rValue[i] == 2)
                            {
                                spriteBatch.Draw(X,
                            RulerLocation,
                            null,
                            Color.White,
                            0,
                            new Vector2((B.Width / 2), (B.Height / 2)),
                                    1,
                            SpriteEffects.None,
                            1);
                            }

                            if (rValue[i] == 3)
                            {
                                spriteBatch.Draw(B,
                            RulerLocation,
                            null,
                            Color.White,
                            0,
                            new Vector2((X.Width / 2), (X.Height / 2)),
                                    1,
                            SpriteEffects.None,
                            1);
                            }

                            if (rValue[i] == 4)
                            {
                                spriteBatch.Draw(A,
                            RulerLocation,
                            null,
                            Color.White,
                            0,
                            new Vector2((Y.Width / 2), (Y.Height / 2)),
                                    1,
                            SpriteEffects.None,
                            1);
                            }

                            if (rValue[i] == 5)
                            {
                                spriteBatch.Draw(DOWN,
                            RulerLocation,
                            null,
                            Color.White,
                            0,
                            new Vector2((UP.Width / 2), (UP.Height / 2)),
                                    1,
                            SpriteEffects.None,
                            1);
                            }

                            if (rValue[i] == 6)
                            {
                                spriteBatch.Draw(UP,
                            RulerLocation,
                            null,
                            Color.White,
                            0,
                            new Vector2((DOWN.Width / 2), (DOWN.Height / 2)),
                                    1,
                            SpriteEffects.None,
                            1);
                            }

                            if (rValue[i] == 7)
                            {
                                spriteBatch.Draw(RIGHT,
                            RulerLocation,
                            null,
                            Color.White,
                            0,
                            new Vector2((LEFT.Width / 2), (LEFT.Height / 2)),
                                    1,
                            SpriteEffects.None,
                            1);
                            }

                            if (rValue[i] == 8)
                            {
                                spriteBatch.Draw(LEFT,
                            RulerLocation,
                            null,
                            Color.White,
                            0,
                            new Vector2((RIGHT.Width / 2), (RIGHT.Height / 2)),
                                    1,
                            SpriteEffects.None,
                            1);
                            }

                            if (rValue[i] == 9)
                            {
                                spriteBatch.Draw(RB,
                        RulerLocation,
                        null,
                        Color.White,
                        0,
                        new Vector2((LB.Width / 2), (LB.Height / 2)),
                                1,
                        SpriteEffects.None,
                                1);
                            }
                            if (rValue[i] == 10)
                            {
                                spriteBatch.Draw(LB,
                        RulerLocation,
                        null,
                        Color.White,
                        0,
                        new Vector2((RB.Width / 2), (RB.Height / 2)),
                                1,
                        SpriteEffects.None,
                                1);
                            }
                        }
                    }

                    // Beeps at fixed spacing from beepTime while a prompt is live and play is not
                    // paused.
                    if (gameTime.TotalGameTime - this.beepTime >= TimeSpan.FromSeconds(0.16541999578475952) && paused == false)
                    {
                        beep.Play();
                        this.beepTime = gameTime.TotalGameTime;
                    }
                }

                // Timer bar in the level colour, stretched 1.2 times vertically along the bottom.
                spriteBatch.DrawString(Impact, TimerBar, new Vector2(32, 102.857140f), LevelColor, 0, Vector2.Zero, new Vector2(1, 1.2f), SpriteEffects.None, 1);
                //timer score stamp
                if (pauseForResultDisplay == true & response == rValue[i])
                {
                    // After a correct round, the remaining characters, which are exactly the bonus
                    // just added, appear just past the bar's end.
                    spriteBatch.DrawString(Aparajita, " +" + TimerBar.Length.ToString(), new Vector2(32 + Impact.MeasureString(TimerBar).X, 105.494513f), Color.White, 0, Vector2.Zero, new Vector2(1, 1), SpriteEffects.None, 1);
                }

                // During a miss's result pause the bar is emptied, so no time is left on screen.
                if (pauseForResultDisplay == true & response != rValue[i])
                {
                    this.TimerBar = "";
                }

                // lives - 1 hearts, 9 units apart from x 32. Example: 4 lives gives hearts at 32,
                // 41 and 50.
                for (int j = 0; j < lives - 1; j++)
                {
                    spriteBatch.Draw(heart, new Vector2(32 + (j * 9), 128), null, Color.White, 0, new Vector2(heart.Width / 2, heart.Height / 2), 1, SpriteEffects.None, 1);
                }

                // The banner flashes in four half-second windows starting 0, 1, 2 and 3 seconds
                // after tempGameTime; after 3.5 seconds levelchanged is cleared.
                if (levelchanged == true)
                {
                    if (gameTime.TotalGameTime - tempGameTime >= TimeSpan.FromSeconds(0) & gameTime.TotalGameTime - tempGameTime < TimeSpan.FromSeconds(.5))
                    {
                        spriteBatch.DrawString(Impact, "LEVEL " + Level.ToString(), new Vector2(128, 119.999990f), LevelColor);
                    }

                    if (gameTime.TotalGameTime - tempGameTime >= TimeSpan.FromSeconds(1) & gameTime.TotalGameTime - tempGameTime < TimeSpan.FromSeconds(1.5))
                    {
                        spriteBatch.DrawString(Impact, "LEVEL " + Level.ToString(), new Vector2(128, 119.999990f), LevelColor);
                    }

                    if (gameTime.TotalGameTime - tempGameTime >= TimeSpan.FromSeconds(2) & gameTime.TotalGameTime - tempGameTime < TimeSpan.FromSeconds(2.5))
                    {
                        spriteBatch.DrawString(Impact, "LEVEL " + Level.ToString(), new Vector2(128, 119.999990f), LevelColor);
                    }

                    if (gameTime.TotalGameTime - tempGameTime >= TimeSpan.FromSeconds(3) & gameTime.TotalGameTime - tempGameTime < TimeSpan.FromSeconds(3.5))
                    {
                        spriteBatch.DrawString(Impact, "LEVEL " + Level.ToString(), new Vector2(128, 119.999990f), LevelColor);
                    }

                    if (gameTime.TotalGameTime - tempGameTime > TimeSpan.FromSeconds(3.5))
                    {
                        levelchanged = false;
                    }
                }

                //calculate normal level awardpoints
                if (play == Play.Normal)
                {
                    // Crowns are checked from lowest to highest, so the last one passed sets
                    // awardlevel. Example: 120000 against 50000, 100000 and 150000 draws crowns 3
                    // and 2 and leaves awardlevel at 2. Score only grows during a run, so
                    // awardlevel does not fall back.
                    if (score > yNormalScore3)
                    {
                        spriteBatch.Draw(crown3, new Vector2(68, 128), null, Color.White, 0, new Vector2(crown2.Width / 2, crown2.Height / 2), 1, SpriteEffects.None, 1);
                        awardlevel = 3;
                    }
                    if (score > yNormalScore2)
                    {
                        spriteBatch.Draw(crown2, new Vector2(82, 128), null, Color.White, 0, new Vector2(crown2.Width / 2, crown2.Height / 2), 1, SpriteEffects.None, 1);
                        awardlevel = 2;
                    }
                    if (score > yNormalScore1)
                    {
                        spriteBatch.Draw(crown1, new Vector2(96, 128), null, Color.White, 0, new Vector2(crown2.Width / 2, crown2.Height / 2), 1, SpriteEffects.None, 1);
                        awardlevel = 1;
                    }
                }

                // Intense, FastFwd and WTF award crowns the same way against their own tables.
                if (play == Play.Intense)
                {
                    if (score > yIntenseScore3)
                    {
                        spriteBatch.Draw(crown3, new Vector2(68, 128), null, Color.White, 0, new Vector2(crown2.Width / 2, crown2.Height / 2), 1, SpriteEffects.None, 1);
                        awardlevel = 3;
                    }
                    if (score > yIntenseScore2)
                    {
                        spriteBatch.Draw(crown2, new Vector2(82, 128), null, Color.White, 0, new Vector2(crown2.Width / 2, crown2.Height / 2), 1, SpriteEffects.None, 1);
                        awardlevel = 2;
                    }
                    if (score > yIntenseScore1)
                    {
                        spriteBatch.Draw(crown1, new Vector2(96, 128), null, Color.White, 0, new Vector2(crown2.Width / 2, crown2.Height / 2), 1, SpriteEffects.None, 1);
                        awardlevel = 1;
                    }
                }

                if (play == Play.FastFwd)
                {
                    if (score > yFastFwdScore3)
                    {
                        spriteBatch.Draw(crown3, new Vector2(68, 128), null, Color.White, 0, new Vector2(crown2.Width / 2, crown2.Height / 2), 1, SpriteEffects.None, 1);
                        awardlevel = 3;
                    }
                    if (score > yFastFwdScore2)
                    {
                        spriteBatch.Draw(crown2, new Vector2(82, 128), null, Color.White, 0, new Vector2(crown2.Width / 2, crown2.Height / 2), 1, SpriteEffects.None, 1);
                        awardlevel = 2;
                    }
                    if (score > yFastFwdScore1)
                    {
                        spriteBatch.Draw(crown1, new Vector2(96, 128), null, Color.White, 0, new Vector2(crown2.Width / 2, crown2.Height / 2), 1, SpriteEffects.None, 1);
                        awardlevel = 1;
                    }
                }

                if (play == Play.WTF)
                {
                    if (score > yWTFScore3)
                    {
                        spriteBatch.Draw(crown3, new Vector2(68, 128), null, Color.White, 0, new Vector2(crown2.Width / 2, crown2.Height / 2), 1, SpriteEffects.None, 1);
                        awardlevel = 3;
                    }
                    if (score > yWTFScore2)
                    {
                        spriteBatch.Draw(crown2, new Vector2(82, 128), null, Color.White, 0, new Vector2(crown2.Width / 2, crown2.Height / 2), 1, SpriteEffects.None, 1);
                        awardlevel = 2;
                    }
                    if (score > yWTFScore1)
                    {
                        spriteBatch.Draw(crown1, new Vector2(96, 128), null, Color.White, 0, new Vector2(crown2.Width / 2, crown2.Height / 2), 1, SpriteEffects.None, 1);
                        awardlevel = 1;
                    }
                }
            }

            // The tutorial keeps PhasePosition at One and rValue[3] at 1 and never starts a result
            // pause, so Prepare runs only once. From then on the rValue[0] written for the current
            // points value is what the next press is judged against.
            if (play == Play.Tutorial)
            {
                Vector2 RulerLocation = new Vector2(128, 72);

                // Steps that expect A show only text, with no icon.
                if (points == 0)
                {
                    spriteBatch.DrawString(MSUIGothic, "Welcome to the QTE Champ Tutorial.\nLet's get started. Press A.", new Vector2(40, 20), Color.White);
                    rValue[0] = 1;
                }

                if (points == 1)
                {
                    spriteBatch.DrawString(MSUIGothic, "QTE Champ is a simple game.\nJust press the button you see below.", new Vector2(40, 20), Color.White);
                    // Steps with an icon use the same flicker blink as play.
                    rValue[0] = 3;

                    if (flicker < 0.95f && paused == false)
                    {
                        spriteBatch.Draw(X,
                            RulerLocation,
                            null,
                            Color.White,
                            0,
                            new Vector2((X.Width / 2), (X.Height / 2)),
                            1,
                            SpriteEffects.None,
                            1);
                    }
                }

                if (points == 2)
                {
                    spriteBatch.DrawString(MSUIGothic, "Yup, it's that simple!\nOkay, one more time.", new Vector2(40, 20), Color.White);
                    rValue[0] = 2;

                    if (flicker < 0.95f && paused == false && rValue[0] == 2)
                    {
                        spriteBatch.Draw(B,
                        RulerLocation,
                        null,
                        Color.White,
                        0,
                        new Vector2((B.Width / 2), (B.Height / 2)),
                                1,
                        SpriteEffects.None,
                                1);
                    }
                }

                if (points == 3)
                {
                    spriteBatch.DrawString(MSUIGothic, "Good. Let's move on.\nPress A.", new Vector2(40, 20), Color.White);
                    rValue[0] = 1;
                }

                if (points == 4)
                {
                    spriteBatch.DrawString(MSUIGothic, "Sometimes you'll see arrows.\nUse the Dpad or Left Thumbstick\nfor those.", new Vector2(40, 20), Color.White);
                    rValue[0] = 5;

                    if (flicker < 0.95f && paused == false)
                    {
                        spriteBatch.Draw(UP,
                        RulerLocation,
                        null,
                        Color.White,
                        0,
                        new Vector2((UP.Width / 2), (UP.Height / 2)),
                                1,
                        SpriteEffects.None,
                                1);
                    }
                }

                if (points == 5)
                {
                    spriteBatch.DrawString(MSUIGothic, "You got it! Okay, once more.", new Vector2(40, 20), Color.White);
                    rValue[0] = 6;

                    if (flicker < 0.95f && paused == false && rValue[0] == 6)
                    {
                        spriteBatch.Draw(DOWN,
                    RulerLocation,
                    null,
                    Color.White,
                    0,
                    new Vector2((DOWN.Width / 2), (DOWN.Height / 2)),
                            1,
                    SpriteEffects.None,
                            1);
                    }
                }

                if (points == 6)
                {
                    // The "Tip:" word is drawn again in yellow over the start of the white text to
                    // highlight it.
                    spriteBatch.DrawString(MSUIGothic, "Tip: The Dpad can be touchy.\nAlways try to press the VERY EDGES\nof  it so that you're accurate.", new Vector2(40, 20), Color.White);
                    spriteBatch.DrawString(MSUIGothic, "Tip:", new Vector2(40, 20), Color.Yellow);
                    rValue[0] = 7;

                    if (flicker < 0.95f && paused == false)
                    {
                        spriteBatch.Draw(LEFT,
                    RulerLocation,
                    null,
                    Color.White,
                    0,
                    new Vector2((LEFT.Width / 2), (LEFT.Height / 2)),
                            1,
                    SpriteEffects.None,
                            1);
                    }
                }

                if (points == 7)
                {
                    spriteBatch.DrawString(MSUIGothic, "Be accurate the with thumbstick too.\nYou don't have to be exact, but try\nto be close.", new Vector2(40, 20), Color.White);
                    spriteBatch.DrawString(MSUIGothic, "\nYou don't have to be exact, but try\nto be close.", new Vector2(40, 20), Color.Yellow);
                    rValue[0] = 8;

                    if (flicker < 0.95f && paused == false)
                    {
                        spriteBatch.Draw(RIGHT,
                    RulerLocation,
                    null,
                    Color.White,
                    0,
                    new Vector2((RIGHT.Width / 2), (RIGHT.Height / 2)),
                            1,
                    SpriteEffects.None,
                            1);
                    }
                }

                if (points == 8)
                {
                    spriteBatch.DrawString(MSUIGothic, "Next, we've got the shoulder buttons.\nPress the one you see below.", new Vector2(40, 20), Color.White);
                    rValue[0] = 10;

                    if (flicker < 0.95f && paused == false)
                    {
                        spriteBatch.Draw(RB,
                    RulerLocation,
                    null,
                    Color.White,
                    0,
                    new Vector2((RB.Width / 2), (RB.Height / 2)),
                            1,
                    SpriteEffects.None,
                            1);
                    }
                }

                if (points == 9)
                {
                    spriteBatch.DrawString(MSUIGothic, "Okay, now the other one.", new Vector2(40, 20), Color.White);
                    rValue[0] = 9;

                    if (flicker < 0.95f && paused == false)
                    {
                        spriteBatch.Draw(LB,
                    RulerLocation,
                    null,
                    Color.White,
                    0,
                    new Vector2((LB.Width / 2), (LB.Height / 2)),
                            1,
                    SpriteEffects.None,
                            1);
                    }
                }

                if (points == 10)
                {
                    spriteBatch.DrawString(MSUIGothic, "So far, so good. \nThis is the Time Bar.\nPress A.", new Vector2(40, 20), Color.White);
                    rValue[0] = 1;
                    // The Time Bar steps draw TimerBar here, since the HUD code above is skipped
                    // for the tutorial.
                    spriteBatch.DrawString(Impact, TimerBar, new Vector2(32, 102.857140f), LevelColor, 0, Vector2.Zero, new Vector2(1, 1.2f), SpriteEffects.None, 1);
                }

                if (points == 11)
                {
                    spriteBatch.DrawString(MSUIGothic, "Just press the button before\ntime runs out.\nLet's try it now. Press A.", new Vector2(40, 20), Color.White);
                    rValue[0] = 1;
                    spriteBatch.DrawString(Impact, TimerBar, new Vector2(32, 102.857140f), LevelColor, 0, Vector2.Zero, new Vector2(1, 1.2f), SpriteEffects.None, 1);
                }

                if (points == 12)
                {
                    spriteBatch.DrawString(MSUIGothic, "In the Tutorial it doesn't actually run out\nbut you get the idea.", new Vector2(40, 20), Color.White);
                    rValue[0] = 4;
                    spriteBatch.DrawString(Impact, TimerBar, new Vector2(32, 102.857140f), LevelColor, 0, Vector2.Zero, new Vector2(1, 1.2f), SpriteEffects.None, 1);

                    if (flicker < 0.95f && paused == false && rValue[0] == 4)
                    {
                        spriteBatch.Draw(Y,
                    RulerLocation,
                    null,
                    Color.White,
                    0,
                    new Vector2((Y.Width / 2), (Y.Height / 2)),
                            1,
                    SpriteEffects.None,
                            1);
                    }
                }

                if (points == 13)
                {
                    spriteBatch.DrawString(MSUIGothic, "Good! These are your lives.\nIf  time runs out or you\npress the wrong button you'll lose a life.\nLose all your lives and it's Game Over.\nPress A.", new Vector2(40, 20), Color.White);
                    rValue[0] = 1;

                    // The lives step shows the hearts with the same spacing as play.
                    for (int j = 0; j < lives - 1; j++)
                    {
                        spriteBatch.Draw(heart, new Vector2(32 + (j * 9), 128), null, Color.White, 0, new Vector2(heart.Width / 2, heart.Height / 2), 1, SpriteEffects.None, 1);
                    }
                }

                if (points == 14)
                {
                    spriteBatch.DrawString(MSUIGothic, "And that's all there is to it!\nNow go out there and show\nthe world why\nyou're real the QTE Champ!\n\nPress A.\n\nGood luck Champ", new Vector2(40, 20), Color.White);
                    spriteBatch.DrawString(MSUIGothic, "\n\n\n\n\n\n\nGood luck Champ", new Vector2(40, 20), Color.Yellow);
                }

                // Tutorial finished: returns to the mode list with Normal preselected (selector
                // 45, root hidden).
                if (points == 15)
                {
                    this.GameStateOne = GameState1.MainMenu;
                    root = Root.Suspended;
                    selectionposition = 45;
                    play = Play.Normal;
                }
            }
        }

        /// <summary>
        /// Runs each update on the game over screen. It keeps the tick sound going while
        /// drawGameover counts the shown score up, plays the payout once when the count finishes if
        /// a crown was earned, records the run's scores into the mode's table and saves them once,
        /// and handles A (play again), B (main menu) and Y (unlock).
        /// </summary>
        public void updateGameover(GameTime gameTime)
        {
            // The tick loop is restarted whenever it has stopped, for as long as the shown score
            // is behind.
            if (rollingScore < score)
            {
                if (ticking.State == SoundState.Stopped)
                ticking.Play();
            }

            // When the count has caught up, the ticking stops and the payout plays once if any
            // crown was reached.
            if (rollingScore >= score)
            {
                ticking.Stop();

                if (playedalready == false)
                {
                    if (awardlevel > 0)
                    {
                        payout.Play();
                    }

                    playedalready = true;
                }
            }

            // With no mode set, the game over screen hands over straight to the main menu.
            if (play == Play.Suspended)
            {
                if (MediaPlayer.State == MediaState.Playing)
                {
                    MediaPlayer.Play(menuMusic);
                    MediaPlayer.Volume = 0.2f;
                }
                this.GameStateOne = GameState1.MainMenu;
                play = Play.Suspended;
                selectionposition = 45;
                root = Root.Play;
            }

            // Records the run once. Example with Normal's 150000/100000/50000: a score of 120000
            // at awardlevel 2 moves 100000 into Score3 and puts 120000 in Score2; a score of 60000
            // at awardlevel 3 just replaces Score3.
            if (ReadyUpASave == true)
            {
                // lastscore takes the run's score, and each mode's block copies it into that
                // mode's last score.
                if (lastscore != score)
                {
                    lastscore = score;
                }

                if (play == Play.Normal)
                {
                    yNormalLastScore = lastscore;
                    if (awardlevel == 3)
                    {
                        yNormalScore3 = score;
                    }
                    if (awardlevel == 2)
                    {
                        yNormalScore3 = yNormalScore2;
                        yNormalScore2 = score;
                    }
                    if (awardlevel == 1)
                    {
                        yNormalScore3 = yNormalScore2;
                        yNormalScore2 = yNormalScore1;
                        yNormalScore1 = score;
                    }
                }

                if (play == Play.Intense)
                {
                    yIntenseLastScore = lastscore;
                    if (awardlevel == 3)
                    {
                        yIntenseScore3 = score;
                    }
                    if (awardlevel == 2)
                    {
                        yIntenseScore3 = yIntenseScore2;
                        yIntenseScore2 = score;
                    }
                    if (awardlevel == 1)
                    {
                        yIntenseScore3 = yIntenseScore2;
                        yIntenseScore2 = yIntenseScore1;
                        yIntenseScore1 = score;
                    }
                }

                if (play == Play.FastFwd)
                {
                    yFastFwdLastScore = lastscore;
                    if (awardlevel == 3)
                    {
                        yFastFwdScore3 = score;
                    }
                    if (awardlevel == 2)
                    {
                        yFastFwdScore3 = yFastFwdScore2;
                        yFastFwdScore2 = score;
                    }
                    if (awardlevel == 1)
                    {
                        yFastFwdScore3 = yFastFwdScore2;
                        yFastFwdScore2 = yFastFwdScore1;
                        yFastFwdScore1 = score;
                    }
                }

                if (play == Play.WTF)
                {
                    yWTFLastScore = lastscore;
                    if (awardlevel == 3)
                    {
                        yWTFScore3 = score;
                    }
                    if (awardlevel == 2)
                    {
                        yWTFScore3 = yWTFScore2;
                        yWTFScore2 = score;
                    }
                    if (awardlevel == 1)
                    {
                        yWTFScore3 = yWTFScore2;
                        yWTFScore2 = yWTFScore1;
                        yWTFScore1 = score;
                    }
                }

                // Saved only to a chosen, connected device and only for a non-guest profile.
                if (SelectedDevice != null && SelectedDevice.IsConnected == true)
                {
                    if (Gamer.SignedInGamers[controllingPlayer].IsGuest == false)
                    {
                        DoSaveGame(SelectedDevice);
                    }
                }

                // Cleared so the tables are updated and saved once per run; updateGameplayStart
                // and the immediate game-over path set it again.
                ReadyUpASave = false;
            }

            // Rolls the shared snapshots so that A is caught only on a fresh press.
            previousGamePadState = currentGamePadState;
            currentGamePadState = GamePad.GetState(controllingPlayer);

            // A plays again through the countdown with the same mode, stopping the tick sound.
            if (GamePad.GetState(controllingPlayer).Buttons.A == ButtonState.Pressed)
            {
                if (previousGamePadState.Buttons.A == ButtonState.Released)
                {
                    // Swaps to gameplay music only if something is still playing; otherwise
                    // updateGameplay's Prepare branch starts it when it finds the player stopped.
                    if (MediaPlayer.State == MediaState.Playing)
                    {
                        MediaPlayer.Play(QTE2);
                        MediaPlayer.Volume = 0.2f;
                    }

                    if (ticking.State == SoundState.Playing)
                    {
                        ticking.Stop();
                    }

                    this.GameStateOne = GameState1.Suspended;
                    this.previousGameTime = gameTime.TotalGameTime;
                    this.GameStateTwo = GameState2.GameplayStart;
                }
            }
            // B and Y act while the button is held across two consecutive snapshots, not on a
            // fresh press. B stops the ticking and returns to the main menu with looping menu
            // music.
            if (GamePad.GetState(controllingPlayer).Buttons.B == ButtonState.Pressed)
            {
                if (previousGamePadState.Buttons.B == ButtonState.Pressed)
                {
                    if (MediaPlayer.State == MediaState.Playing)
                    {
                        MediaPlayer.Play(menuMusic);
                        MediaPlayer.Volume = 0.2f;
                    }

                    if (ticking.State == SoundState.Playing)
                    {
                        ticking.Stop();
                    }

                    MediaPlayer.Play(menuMusic);
                    MediaPlayer.IsRepeating = true;
                    GameStateOne = GameState1.MainMenu;
                    play = Play.Suspended;
                    selectionposition = 45;
                    root = Root.Play;
                }
            }

            // Y opens the marketplace for a profile that may buy content, or sign-in otherwise.
            if (GamePad.GetState(controllingPlayer).Buttons.Y == ButtonState.Pressed)
            {
                if (previousGamePadState.Buttons.Y == ButtonState.Pressed)
                {
                    if (Gamer.SignedInGamers[controllingPlayer].Privileges.AllowPurchaseContent == true && Gamer.SignedInGamers[controllingPlayer].IsGuest == false)
                    {
                        Guide.ShowMarketplace(controllingPlayer);
                    }
                    else
                    {
                        Guide.ShowSignIn(1, false); //must have 1 player signed in
                    }
                }
            }
        }

        /// <summary>
        /// Shows the title, then the counted-up score, level and mode. In trial mode the title is
        /// "CONGRATS!" when the run hit the 88000 cap or reached level 6, where LevelUp ends trial
        /// runs.
        /// </summary>
        public void drawGameover()
        {
            if (Guide.IsTrialMode == true)
            {
                if (score == 88000)
                {
                    spriteBatch.DrawString(MSUIGothic, "You got the max score allowed in the trial.", new Vector2(64, 27), Color.White, 0, Vector2.Zero, 0.6f, SpriteEffects.None, 1);
                }
                else if (Level == 6)
                {
                    spriteBatch.DrawString(MSUIGothic, "You got to the highest level allowed the trial.", new Vector2(64, 27), Color.White, 0, Vector2.Zero, 0.6f, SpriteEffects.None, 1);
                }
            }

            if (Guide.IsTrialMode == true)
            {
                if (score == 88000 || Level == 6)
                {
                    spriteBatch.DrawString(MSUIGothic, "CONGRATS!", new Vector2(64, 18), Color.White);
                }
                else
                {
                    spriteBatch.DrawString(MSUIGothic, "GAME OVER", new Vector2(64, 18), Color.White);
                }
            }

            if (Guide.IsTrialMode == false)
            {
                spriteBatch.DrawString(MSUIGothic, "GAME OVER", new Vector2(64, 18), Color.White);
            }

            // Counts the shown score up by 113 per draw, plus 111 more when the final score is
            // above 20000, then clamps it. Example: for 30000, each draw adds 224, so it takes 134
            // draws and the last overshoot of 16 is clamped.
            if (rollingScore < score)
            {
                rollingScore += 113;
            }

            if (score > 20000 && rollingScore < score)
            {
                rollingScore += 111;
            }

            if (rollingScore > score)
            {
                rollingScore = score;
            }

            if (Guide.IsTrialMode)
            {
                // Trial mode adds an unlock line beneath the shared text below.
                spriteBatch.DrawString(MSUIGothic, "\n\nScore: " + rollingScore + "\nLevel: " + Level + "\nSkill: " + play.ToString("G") +
                    "\n\nA   Play Again\nB   Main Menu\nY   Unlock Full Game", new Vector2(64, 18), Color.Yellow);
            }

            // The full block is drawn in yellow, then its first lines are drawn again in blue at
            // the same origin, so score, level and mode show in blue and the button prompts in
            // yellow.
            spriteBatch.DrawString(MSUIGothic, "\n\nScore: " + rollingScore + "\nLevel: " + Level + "\nSkill: " + play.ToString("G") +
                    "\n\nA   Play Again\nB   Main Menu", new Vector2(64, 18), Color.Yellow);

            spriteBatch.DrawString(MSUIGothic, "\n\nScore: " + rollingScore + "\nLevel: " + Level + "\nSkill: " + play.ToString("G"), new Vector2(64, 18), Color.FromNonPremultiplied(60, 188, 252, 255));
        }

        /// <summary>
        /// Quit confirmation from Press Start: A on any pad closes the game and B on any pad goes
        /// back.
        /// </summary>
        public void updatePressStartQuit(GameTime gameTime)
        {
            PlayerIndex i;

            for (i = PlayerIndex.One; i <= PlayerIndex.Four; i++)
            {
                if (GamePad.GetState(i).Buttons.A == ButtonState.Pressed)
                {
                    this.Exit();
                }
            }

            for (i = PlayerIndex.One; i <= PlayerIndex.Four; i++)
            {
                if (GamePad.GetState(i).Buttons.B == ButtonState.Pressed)
                {
                    GameStateOne = GameState1.PressStart;
                }
            }
        }

        /// <summary>
        /// Same confirmation layout as the main menu's quit panel.
        /// </summary>
        public void drawPressStartQuit()
        {
            spriteBatch.Draw(QTElogo,
                         new Vector2(128, 20),
                          null,
                        Color.White,
                        0,
                        new Vector2(QTElogo.Width / 2, 0),
                        1,
                        SpriteEffects.None,
                        1);

            spriteBatch.DrawString(MSUIGothic, "You sure?\n\nA   Quit\nB   Go back", new Vector2(100, 65), Color.Yellow);
        }

        /// <summary>
        /// Countdown, timed here in Draw from the previousGameTime set at launch. The high score
        /// flashes at 0.2–0.7, 1.2–1.7 and 2.2–2.7 seconds, the full HUD and hearts appear after
        /// 3.2 seconds, the level banner after 3.6, and at 4 seconds control passes to Gameplay.
        /// Nothing advances while paused.
        /// </summary>
        public void drawGameplayStart(GameTime gameTime)
        {
            if (paused == false)
            {

                // The elapsed time is never negative, so the tutorial leaves the countdown on its
                // first draw.
                if (gameTime.TotalGameTime - this.previousGameTime >= TimeSpan.FromSeconds(0) && play == Play.Tutorial)
                {
                    this.GameStateTwo = GameState2.Suspended;
                    this.GameStateOne = GameState1.Gameplay;
                }

                if (gameTime.TotalGameTime - this.previousGameTime >= TimeSpan.FromSeconds(0.2f) & gameTime.TotalGameTime - this.previousGameTime < TimeSpan.FromSeconds(0.7f))
                {
                    spriteBatch.Draw(headhiscore,
                    new Vector2(128, 15),
                    null,
                    Color.White,
                    0,
                    new Vector2((headhiscore.Width / 2), (headhiscore.Height / 2)),
                                1,
                    SpriteEffects.None,
                    1);
                    spriteBatch.DrawString(Aparajita, hiscore.ToString(), new Vector2(128, 17), Color.White, 0, new Vector2(Aparajita.MeasureString(hiscore.ToString()).X / 2, 0), 1, SpriteEffects.None, 1);
                }

                if ((gameTime.TotalGameTime - this.previousGameTime >= TimeSpan.FromSeconds(1.2f) & gameTime.TotalGameTime - this.previousGameTime < TimeSpan.FromSeconds(1.7f)))
                {
                    spriteBatch.Draw(headhiscore,
                    new Vector2(128, 15),
                    null,
                    Color.White,
                    0,
                    new Vector2((headhiscore.Width / 2), (headhiscore.Height / 2)),
                                1,
                    SpriteEffects.None,
                    1);
                    spriteBatch.DrawString(Aparajita, hiscore.ToString(), new Vector2(128, 17), Color.White, 0, new Vector2(Aparajita.MeasureString(hiscore.ToString()).X / 2, 0), 1, SpriteEffects.None, 1);
                }

                if ((gameTime.TotalGameTime - this.previousGameTime >= TimeSpan.FromSeconds(2.2f) & gameTime.TotalGameTime - this.previousGameTime < TimeSpan.FromSeconds(2.7f)))
                {
                    spriteBatch.Draw(headhiscore,
                    new Vector2(128, 15),
                    null,
                    Color.White,
                    0,
                    new Vector2((headhiscore.Width / 2), (headhiscore.Height / 2)),
                                1,
                    SpriteEffects.None,
                    1);
                    spriteBatch.DrawString(Aparajita, hiscore.ToString(), new Vector2(128, 17), Color.White, 0, new Vector2(Aparajita.MeasureString(hiscore.ToString()).X / 2, 0), 1, SpriteEffects.None, 1);
                }

                // After 3.2 seconds the full score header row and the starting hearts stay up
                // until play begins.
                if (gameTime.TotalGameTime - this.previousGameTime > TimeSpan.FromSeconds(3.2f))
                {
                    spriteBatch.Draw(headhiscore,
                    new Vector2(128, 15),
                    null,
                    Color.White,
                    0,
                    new Vector2((headhiscore.Width / 2), (headhiscore.Height / 2)),
                                1,
                    SpriteEffects.None,
                    1);
                    spriteBatch.Draw(headscore, new Vector2(16, 11), Color.White);
                    spriteBatch.Draw(headlastscore, new Vector2(256 - headlastscore.Width - 16, 11), Color.White);

                    spriteBatch.DrawString(Aparajita, score.ToString(), new Vector2(16, 17), Color.White);
                    spriteBatch.DrawString(Aparajita, hiscore.ToString(), new Vector2(128, 17), Color.White, 0, new Vector2(Aparajita.MeasureString(hiscore.ToString()).X / 2, 0), 1, SpriteEffects.None, 1);
                    spriteBatch.DrawString(Aparajita, lastscore.ToString(), new Vector2(256 - Aparajita.MeasureString(lastscore.ToString()).X - 16, 17), Color.White);

                    for (int j = 0; j < lives - 1; j++)
                    {
                        spriteBatch.Draw(heart, new Vector2(32 + (j * 9), 128), null, Color.White, 0, new Vector2(heart.Width / 2, heart.Height / 2), 1, SpriteEffects.None, 1);
                    }
                }

                if (gameTime.TotalGameTime - this.previousGameTime > TimeSpan.FromSeconds(3.6))
                {
                    spriteBatch.DrawString(Impact, "LEVEL " + Level.ToString(), new Vector2(128, 119.999990f), LevelColor);
                }

                // Four seconds after launch the countdown state ends and updateGameplay takes over
                // in Prepare.
                if (gameTime.TotalGameTime - this.previousGameTime >= TimeSpan.FromSeconds(4))
                {
                    GameStateTwo = GameState2.Suspended;
                    this.GameStateOne = GameState1.Gameplay;
                }
            }
        }

        /// <summary>
        /// Runs on every Update while the countdown lasts, so it keeps the run held at its start
        /// values. Those are a 40-character bar, 15 ms ticks (450 in the tutorial), level 1 with a
        /// 62-point goal, zero score and points, and per-mode lives, hiscore and lastscore.
        /// </summary>
        public void updateGameplayStart()
        {
            // Arms the one-time score save for this run's game over.
            ReadyUpASave = true;

            lives = 4;

            TimerBar = "IIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIII";

            TimerModifier = 15;

            if (this.play == Play.Tutorial)
            {
                TimerModifier = 450;
            }

            progress = 0;
            barLength = 0;

            // Level 1 colours: grey for the back bar and cyan for the fill, timer bar and banner.
            oldLevelColor = Color.FromNonPremultiplied(120, 128, 132, 255);
            LevelColor = Color.FromNonPremultiplied(0, 232, 228, 255);
            Level = 1;
            this.PhasePosition = Phase.Prepare;
            awardlevel = 0;
            playedalready = false;
            rollingScore = 0;

            score = 0;
            points = 0;
            // First level goal; updateGameplay sets the goals for later levels as each level is
            // reached.
            pointGoal = 62;

            // Lives per mode: Normal and Tutorial 4 (three hearts), WTF 3 (two), and Intense and
            // FastFwd 2 (one). hiscore starts at the mode's top crown score.
            if (play == Play.Normal)
            {
                lives = 4;
                hiscore = yNormalScore1;
                lastscore = yNormalLastScore;
            }

            if (play == Play.Intense)
            {
                lives = 2;
                hiscore = yIntenseScore1;
                lastscore = yIntenseLastScore;
            }

            if (play == Play.FastFwd)
            {
                lives = 2;
                hiscore = yFastFwdScore1;
                lastscore = yFastFwdLastScore;
            }

            if (play == Play.WTF)
            {
                lives = 3;
                hiscore = yWTFScore1;
                lastscore = yWTFLastScore;
            }
        }

        /// <summary>
        /// Rolls the shared snapshots on every call, even while paused. Outside pauses, it turns a
        /// press that began this update into a response code and sets InputReceived. Each check
        /// overwrites response, so if several presses begin in the same update the last one checked
        /// wins, with the right shoulder checked last.
        /// </summary>
        public void HandleInput()
        {
            this.previousGamePadState = currentGamePadState;
            // The circular dead zone is applied to this reading, unlike the menus' readings.
            this.currentGamePadState = GamePad.GetState(this.controllingPlayer, GamePadDeadZone.Circular);

            // During a pause or result display, presses still update the snapshots but are not
            // recorded, so a button held through the pause does not count when play resumes.
            if (paused == false && pauseForResultDisplay == false)
            {
                if (this.currentGamePadState.Buttons.A == ButtonState.Pressed)
                {
                    if (this.previousGamePadState.Buttons.A == ButtonState.Released)
                    {
                        response = 1;
                        this.InputStateOne = InputState1.InputReceived;
                    }
                }
                if (this.currentGamePadState.Buttons.B == ButtonState.Pressed)
                {
                    if (this.previousGamePadState.Buttons.B == ButtonState.Released)
                    {
                        response = 2;
                        this.InputStateOne = InputState1.InputReceived;
                    }
                }
                if (this.currentGamePadState.Buttons.X == ButtonState.Pressed)
                {
                    if (this.previousGamePadState.Buttons.X == ButtonState.Released)
                    {
                        response = 3;
                        this.InputStateOne = InputState1.InputReceived;
                    }
                }
                if (this.currentGamePadState.Buttons.Y == ButtonState.Pressed)
                {
                    if (this.previousGamePadState.Buttons.Y == ButtonState.Released)
                    {
                        response = 4;
                        this.InputStateOne = InputState1.InputReceived;
                    }
                }

                if (this.currentGamePadState.DPad.Up == ButtonState.Pressed)
                {
                    if (this.previousGamePadState.DPad.Up == ButtonState.Released)
                    {
                        response = 5;
                        this.InputStateOne = InputState1.InputReceived;
                    }
                }
                if (this.currentGamePadState.DPad.Down == ButtonState.Pressed)
                {
                    if (this.previousGamePadState.DPad.Down == ButtonState.Released)
                    {
                        response = 6;
                        this.InputStateOne = InputState1.InputReceived;
                    }
                }
                if (this.currentGamePadState.DPad.Left == ButtonState.Pressed)
                {
                    if (this.previousGamePadState.DPad.Left == ButtonState.Released)
                    {
                        response = 7;
                        this.InputStateOne = InputState1.InputReceived;
                    }
                }
                if (this.currentGamePadState.DPad.Right == ButtonState.Pressed)
                {
                    if (this.previousGamePadState.DPad.Right == ButtonState.Released)
                    {
                        response = 8;
                        this.InputStateOne = InputState1.InputReceived;
                    }
                }
                // The stick gives the same codes as the D-pad once it crosses ±0.54 on X or ±0.66
                // on Y from the inside. Example: moving from X 0.3 to 0.6 gives right (8) once,
                // and holding at 0.6 gives nothing more.
                if (this.currentGamePadState.ThumbSticks.Left.X < -0.54f)
                {
                    if (this.previousGamePadState.ThumbSticks.Left.X > -0.54f)
                    {
                        response = 7;
                        this.InputStateOne = InputState1.InputReceived;
                    }
                }
                if (this.currentGamePadState.ThumbSticks.Left.X > 0.54f)
                {
                    if (this.previousGamePadState.ThumbSticks.Left.X < 0.54f)
                    {
                        response = 8;
                        this.InputStateOne = InputState1.InputReceived;
                    }
                }
                if (this.currentGamePadState.ThumbSticks.Left.Y > 0.66f)
                {
                    if (this.previousGamePadState.ThumbSticks.Left.Y < 0.66f)
                    {
                        response = 5;
                        this.InputStateOne = InputState1.InputReceived;
                    }
                }
                if (this.currentGamePadState.ThumbSticks.Left.Y < -0.66f)
                {
                    if (this.previousGamePadState.ThumbSticks.Left.Y > -0.66f)
                    {
                        response = 6;
                        this.InputStateOne = InputState1.InputReceived;
                    }
                }
                // Shoulder buttons give codes 9 (left) and 10 (right).
                if (this.currentGamePadState.Buttons.LeftShoulder == ButtonState.Pressed)
                {
                    if (this.previousGamePadState.Buttons.LeftShoulder == ButtonState.Released)
                    {
                        response = 9;
                        this.InputStateOne = InputState1.InputReceived;
                    }
                }
                if (this.currentGamePadState.Buttons.RightShoulder == ButtonState.Pressed)
                {
                    if (this.previousGamePadState.Buttons.RightShoulder == ButtonState.Released)
                    {
                        response = 10;
                        this.InputStateOne = InputState1.InputReceived;
                    }
                }
            }
        }

        /// <summary>
        /// Advances Level and resets the level's progress: points, progress and the fill go to 0,
        /// the finished level's colour moves to oldLevelColor, the level-up sound plays and the
        /// banner timer starts. Callers set the new LevelColor and pointGoal afterwards.
        /// </summary>
        public void LevelUp(GameTime gameTime)
        {
            Level++;

            // In trial mode, reaching level 6 ends the run. The state switches here and the rest
            // of the method still runs.
            if (Guide.IsTrialMode == true && Level > 5)
            {
                pointGoal = 35;
                oldLevelColor = Color.FromNonPremultiplied(178, 00, 194, 255);
                GameStateOne = GameState1.Gameover;
            }
            progress = 0;
            barLength = 0;
            oldLevelColor = LevelColor;
            levelup.Play();
            tempGameTime = gameTime.TotalGameTime;
            levelchanged = true;
            points = 0;
        }

        /// <summary>
        /// Opens the game's storage container and waits for it, blocking the Update that calls it.
        /// With no save file it clears loadingScores and returns. Otherwise it deserializes
        /// SaveGameData from XML and copies each mode's crown and last scores into the fields.
        /// </summary>
        public void DoLoad(StorageDevice device)
        {
            // Open a storage container.
            IAsyncResult result = device.BeginOpenContainer("QTE Champ", null, null);

            // Wait for the WaitHandle to become signaled.
            result.AsyncWaitHandle.WaitOne();

            // EndOpenContainer must be given the same handle that BeginOpenContainer returned.
            StorageContainer container = device.EndOpenContainer(result);

            // Close the wait handle.
            result.AsyncWaitHandle.Close();

            // The same file name is used by DoCreate and DoSaveGame.
            string filename = "QTEChamp.sav";

            if (!container.FileExists(filename))
            {
                container.Dispose();

                loadingScores = false;

                return;
            }

            // Open the file.
            Stream stream = container.OpenFile(filename, FileMode.Open);

            // The serializer reads public fields by name, so a renamed SaveGameData field would no
            // longer match saves already written.
            XmlSerializer serializer = new XmlSerializer(typeof(SaveGameData));

            // Read the data from the file.

            SaveGameData data = (SaveGameData)serializer.Deserialize(stream);

            // Close the file.
            stream.Close();

            // Dispose the container.
            container.Dispose();

            // Convert the data to the appropriate game values.
            yNormalScore3 = data.NormalScore3;
            // These overwrite the defaults set in Initialize, so the menus and updateGameplayStart
            // then use the saved tables.
            yNormalScore2 = data.NormalScore2;
            yNormalScore1 = data.NormalScore1;
            yNormalLastScore = data.NormalLastScore;

            yIntenseScore3 = data.IntenseScore3;
            yIntenseScore2 = data.IntenseScore2;
            yIntenseScore1 = data.IntenseScore1;
            yIntenseLastScore = data.IntenseLastScore;

            yFastFwdScore3 = data.FastFwdScore3;
            yFastFwdScore2 = data.FastFwdScore2;
            yFastFwdScore1 = data.FastFwdScore1;
            yFastFwdLastScore = data.FastFwdLastScore;

            yWTFScore3 = data.WTFScore3;
            yWTFScore2 = data.WTFScore2;
            yWTFScore1 = data.WTFScore1;
            yWTFLastScore = data.WTFLastScore;

            this.loadingScores = false;
        }

        /// <summary>
        /// Writes a default save only when none exists, and loads those defaults into the fields at
        /// the same time; an existing file is left untouched. The container is opened and waited on
        /// synchronously, as in DoLoad.
        /// </summary>
        public void DoCreate(StorageDevice device)
        {
            // Open a storage container.
            IAsyncResult result = device.BeginOpenContainer("QTE Champ", null, null);

            // Wait for the WaitHandle to become signaled.
            result.AsyncWaitHandle.WaitOne();

            StorageContainer container = device.EndOpenContainer(result);

            // Close the wait handle.
            result.AsyncWaitHandle.Close();

            // Check to see whether the save exists.
            if (!container.FileExists("QTEChamp.sav"))
            {
                // If the file doesn't exist, make a default one...
                Stream stream = container.CreateFile("QTEChamp.sav");

                // The same XmlSerializer setup as DoLoad, so the file written here is readable
                // there.
                XmlSerializer serializer = new XmlSerializer(typeof(SaveGameData));

                // Create default data
                SaveGameData data = new SaveGameData();

                // The defaults written here equal the ones Initialize sets.
                data.NormalScore3 = 50000;
                data.NormalScore2 = 100000;
                data.NormalScore1 = 150000;
                data.NormalLastScore = 1000;

                data.IntenseScore3 = 50000;
                data.IntenseScore2 = 100000;
                data.IntenseScore1 = 150000;
                data.IntenseLastScore = 1000;

                data.FastFwdScore3 = 50000;
                data.FastFwdScore2 = 100000;
                data.FastFwdScore1 = 150000;
                data.FastFwdLastScore = 1000;

                data.WTFScore3 = 50000;
                data.WTFScore2 = 100000;
                data.WTFScore1 = 150000;
                data.WTFLastScore = 1000;

                // A new struct's MyLastScore and MyHiScore are 0, so these set lastscore and
                // hiscore to 0.
                lastscore = data.MyLastScore;
                hiscore = data.MyHiScore;

                yNormalScore3 = data.NormalScore3;
                yNormalScore2 = data.NormalScore2;
                yNormalScore1 = data.NormalScore1;
                yNormalLastScore = data.NormalLastScore;

                yIntenseScore3 = data.IntenseScore3;
                yIntenseScore2 = data.IntenseScore2;
                yIntenseScore1 = data.IntenseScore1;
                yIntenseLastScore = data.IntenseLastScore;

                yFastFwdScore3 = data.FastFwdScore3;
                yFastFwdScore2 = data.FastFwdScore2;
                yFastFwdScore1 = data.FastFwdScore1;
                yFastFwdLastScore = data.FastFwdLastScore;

                yWTFScore3 = data.WTFScore3;
                yWTFScore2 = data.WTFScore2;
                yWTFScore1 = data.WTFScore1;
                yWTFLastScore = data.WTFLastScore;

                // Convert the data to the acceptable file format.
                serializer.Serialize(stream, data);

                // Close the file.
                stream.Close();
            }

            // Dispose the container, to commit changes.
            container.Dispose();
        }

        /// <summary>
        /// Copies the 16 per-mode scores into a new SaveGameData and replaces the save file with
        /// its XML. MyLastScore and MyHiScore stay 0 in what is written.
        /// </summary>
        public void DoSaveGame(StorageDevice SelectedDevice)
        {
            SaveGameData data = new SaveGameData();

            data.NormalLastScore = this.yNormalLastScore;
            data.NormalScore1 = this.yNormalScore1;
            data.NormalScore2 = this.yNormalScore2;
            data.NormalScore3 = this.yNormalScore3;

            data.IntenseLastScore = this.yIntenseLastScore;
            data.IntenseScore1 = this.yIntenseScore1;
            data.IntenseScore2 = this.yIntenseScore2;
            data.IntenseScore3 = this.yIntenseScore3;

            data.FastFwdLastScore = this.yFastFwdLastScore;
            data.FastFwdScore1 = this.yFastFwdScore1;
            data.FastFwdScore2 = this.yFastFwdScore2;
            data.FastFwdScore3 = this.yFastFwdScore3;

            data.WTFLastScore = this.yWTFLastScore;
            data.WTFScore1 = this.yWTFScore1;
            data.WTFScore2 = this.yWTFScore2;
            data.WTFScore3 = this.yWTFScore3;

            // The record is built before the container opens, so the container stays open only for
            // the file write.
            XmlSerializer serializer = new XmlSerializer(typeof(SaveGameData));

            // Open a storage container.
            IAsyncResult result = SelectedDevice.BeginOpenContainer("QTE Champ", null, null);

            // Wait for the WaitHandle to become signaled.
            result.AsyncWaitHandle.WaitOne();

            StorageContainer container = SelectedDevice.EndOpenContainer(result);

            // Close the wait handle.
            result.AsyncWaitHandle.Close();

            // Replace any existing save.
            if (container.FileExists("QTEChamp.sav"))
            {
                // Deleting first ensures CreateFile starts an empty file instead of meeting an
                // existing one.
                container.DeleteFile("QTEChamp.sav");
            }

            Stream stream = container.CreateFile("QTEChamp.sav");

            // Convert the object to XML data and put it in the stream.
            serializer.Serialize(stream, data);

            // Close the file.
            stream.Close();

            // Dispose the container, to commit changes.
            container.Dispose();
        }

        /// <summary>
        /// Main screen state switched on in Update and Draw. Suspended is used while the countdown
        /// in GameState2 owns the frame; Launch and PauseMenu have no case in either switch.
        /// </summary>
        private enum GameState1
        {
            Suspended = 0,
            Launch,
            PressStart,
            MainMenu,
            Gameplay,
            PauseMenu,
            Gameover,
            PressStartQuit,
        }

        /// <summary>
        /// GameplayStart is the countdown that updateGameplayStart and drawGameplayStart handle;
        /// PostGameScore has empty cases in both switches.
        /// </summary>
        private enum GameState2
        {
            Suspended = 0,
            GameplayStart,
            PostGameScore,
        }

        /// <summary>
        /// Tracks whether a press is waiting to be judged by updateGameplay.
        /// </summary>
        private enum InputState1
        {
            Suspended = 0,
            WaitingForInput,
            InputReceived,
        }

        /// <summary>
        /// One to Three are prompt indices into rValue[0] to rValue[2]. Prepare's value 3 is also
        /// the slot of the prompt count, which is why drawing skips it. Comparing (int)phase + 1
        /// with rValue[3] finds the round's last prompt.
        /// </summary>
        private enum Phase
        {
            One = 0,
            Two,
            Three,
            Prepare,
        }

        /// <summary>
        /// The order matters: mode navigation steps with play++ and play--, and the labels are
        /// drawn 10 units apart from Tutorial at y 45 to WTF at y 85.
        /// </summary>
        private enum Play
        {
            Suspended = 0,
            Tutorial,
            Normal,
            Intense,
            FastFwd,
            WTF,
        }

        private enum Quit
        {
            Suspended = 0,
            ConfirmQuit,
        }

        /// <summary>
        /// Play and Quit are adjacent, so root++ and root-- move between the two root rows.
        /// </summary>
        private enum Root
        {
            Suspended = 0,
            Play,
            Quit,
        }

        private enum Stats
        {
            Suspended = 0,
            HighScores,
            ClearStats,
        }
    }
}
