using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Xml.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using XnaStandIns;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace QTEChamp002.Tests
{
    /// <summary>
    /// Runs Game1 with the stand-in controller, as Program.Main joins them, and plays a script on it frame by frame.
    /// A script yields Buttons to tap, an int to wait that many frames, a Func&lt;bool&gt; to wait for, an Action to run,
    /// or a script of steps to play in its place.
    /// A tap holds the button for three frames from the one where the game first sees it, then releases it alike.
    /// </summary>
    public sealed class GamePlay : GameComponent
    {
        /// <summary>
        /// Every Run queues its game here. The thread below takes them one at a time, so a game
        /// starts only after the one before has ended and been reset.
        /// </summary>
        static readonly BlockingCollection<Action> GameThread = new BlockingCollection<Action>();

        static readonly Buttons[] Prompts = { Buttons.A, Buttons.B, Buttons.X, Buttons.Y, Buttons.DPadUp, Buttons.DPadDown,
            Buttons.DPadLeft, Buttons.DPadRight, Buttons.LeftShoulder, Buttons.RightShoulder };

        /// <summary>
        /// Every game runs on one thread, as MonoGame keeps the first one as its main thread.
        /// </summary>
        static GamePlay()
        {
            // This is a background thread, so a game still running after a timeout does not keep
            // the test process alive.
            new Thread(() =>
            {
                foreach (Action action in GameThread.GetConsumingEnumerable())
                {
                    action();
                }
            }) { IsBackground = true }.Start();
        }

        public new readonly Game1 Game;
        public readonly string DataHome;
        public bool Finished;

        readonly VirtualController controller;
        readonly Stack<IEnumerator<object>> scripts = new Stack<IEnumerator<object>>();
        int waitFrames;
        Func<bool> waitUntil;
        int waitedFrames;
        Buttons? held;

        GamePlay(Game1 game, VirtualController controller, string dataHome)
            : base(game)
        {
            Game = game;
            this.controller = controller;
            DataHome = dataHome;
        }

        string SaveFile
        {
            get { return Path.Combine(DataHome, "QTE Champ", "QTEChamp.sav"); }
        }

        /// <summary>
        /// Starts a game on the game thread and plays the script until it ends or the game exits.
        /// </summary>
        public static GamePlay Run(Func<GamePlay, IEnumerable<object>> script, bool trial = true, string dataHome = null)
        {
            // Each run gets a fresh folder unless one is passed, so saves never carry from one
            // test into the next. Passing an earlier run's DataHome reads its save.
            dataHome = dataHome ?? Directory.CreateTempSubdirectory("qtechamp").FullName;
            // This is set before the game starts, so its save lands under DataHome, where SaveFile
            // reads it.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", dataHome);
            // Guide.IsTrialMode is static, so each run sets it before its game is made.
            Guide.IsTrialMode = trial;
            GamePlay play = null;
            Exception error = null;
            using (ManualResetEventSlim done = new ManualResetEventSlim())
            {
                GameThread.Add(() =>
                {
                    try
                    {
                        using (Game1 game = new Game1())
                        {
                            VirtualController controller = new VirtualController(game);
                            game.Components.Add(controller);
                            play = new GamePlay(game, controller, dataHome);
                            play.scripts.Push(script(play).GetEnumerator());
                            // The first step waits for the virtual pad, which the game sees only
                            // in later frames. A press before then would be lost.
                            play.waitUntil = () => GamePad.GetState(PlayerIndex.One).IsConnected;
                            game.Components.Add(play);
                            game.Run();
                        }
                    }
                    catch (Exception e)
                    {
                        error = e;
                    }
                    finally
                    {
                        // This is in finally, so a game that throws still leaves MonoGame ready
                        // for the next one.
                        ResetMonoGame();
                        done.Set();
                    }
                });
                // After a timeout the game thread may still be busy, and later runs wait behind
                // it.
                if (!done.Wait(TimeSpan.FromMinutes(2)))
                {
                    throw new TimeoutException("the game did not end");
                }
            }
            if (error != null)
            {
                // Rethrows on the test thread, keeping the game thread's stack trace.
                ExceptionDispatchInfo.Throw(error);
            }
            return play;
        }

        public override void Update(GameTime gameTime)
        {
            if (waitUntil != null)
            {
                if (!waitUntil())
                {
                    // 1800 frames is the 30 s of the message at 60 frames a second.
                    if (++waitedFrames > 1800)
                    {
                        // Every name listed must be a field of Game1. Field gives null for any
                        // other name, and GetValue then throws instead of building this message.
                        throw new TimeoutException("waited 30 s in vain; the game: " + string.Join(", ", Array.ConvertAll(
                            new[] { "GameStateOne", "GameStateTwo", "PhasePosition", "paused", "pauseForResultDisplay", "Level", "points", "lives", "score" },
                            name => name + " " + Field(name).GetValue(Game))));
                    }
                    // A step that is still waiting ends this frame's turn. waitFrames starts
                    // counting only once the condition is met.
                    return;
                }
                waitUntil = null;
                waitedFrames = 0;
            }
            if (waitFrames > 0)
            {
                waitFrames--;
                return;
            }
            // waitUntil saw the press in one frame and waitFrames held it two more, three frames
            // in all. The release goes the same way before the next step.
            if (held != null)
            {
                Buttons released = held.Value;
                controller.Release(released);
                held = null;
                waitUntil = () => GamePad.GetState(PlayerIndex.One).IsButtonUp(released);
                waitFrames = 2;
                return;
            }
            // Finished scripts are dropped until one has a step left. When the outermost script
            // ends, the game is told to exit. Finished is set only here, so a game that exits by
            // itself leaves it false.
            while (!scripts.Peek().MoveNext())
            {
                scripts.Pop();
                if (scripts.Count == 0)
                {
                    Finished = true;
                    Game.Exit();
                    return;
                }
            }
            // Every step takes at least one frame. Any other value, null included, is skipped.
            switch (scripts.Peek().Current)
            {
                case IEnumerable<object> steps:
                    // The nested script's first step plays on the next frame.
                    scripts.Push(steps.GetEnumerator());
                    break;
                case Buttons button:
                    controller.Press(button);
                    held = button;
                    waitUntil = () => GamePad.GetState(PlayerIndex.One).IsButtonDown(button);
                    waitFrames = 2;
                    break;
                case int frames:
                    waitFrames = frames;
                    break;
                case Func<bool> until:
                    waitUntil = until;
                    break;
                case Action action:
                    action();
                    break;
            }
        }

        public T Get<T>(string field)
        {
            // An unknown name throws NullReferenceException, and a wrong T throws
            // InvalidCastException.
            return (T)Field(field).GetValue(Game);
        }

        /// <summary>
        /// The name of an enum field's value, such as GameStateOne's "MainMenu".
        /// </summary>
        public string State(string field)
        {
            return Field(field).GetValue(Game).ToString();
        }

        public void Set(string field, object value)
        {
            Field(field).SetValue(Game, value);
        }

        /// <summary>
        /// Waits until an enum field has the named value.
        /// </summary>
        public Func<bool> Until(string field, string value)
        {
            return () => State(field) == value;
        }

        /// <summary>
        /// Waits until a prompt is shown and waits for the player.
        /// </summary>
        public Func<bool> Prompt
        {
            get
            {
                return () => State("GameStateOne") == "Gameplay" && State("PhasePosition") != "Prepare"
                    && !Get<bool>("pauseForResultDisplay") && !Get<bool>("paused");
            }
        }

        /// <summary>
        /// Taps the button the shown prompt asks for, read when the step is played.
        /// </summary>
        public IEnumerable<object> Asked
        {
            // This is an iterator, so AskedButton runs when the step is played, not when the
            // script is built before any prompt exists.
            get { yield return AskedButton(); }
        }

        /// <summary>
        /// Taps a button other than the one asked for; never B or Y, which the game over screen reads while held.
        /// </summary>
        public IEnumerable<object> Wrong
        {
            // A becomes X and everything else becomes A, so the press is always wrong but never B
            // or Y.
            get { yield return AskedButton() == Buttons.A ? Buttons.X : Buttons.A; }
        }

        Buttons AskedButton()
        {
            // rValue holds, for each phase position, a 1-based index into Prompts: a value of 5
            // asks for DPadUp.
            return Prompts[Get<int[]>("rValue")[(int)Field("PhasePosition").GetValue(Game)] - 1];
        }

        /// <summary>
        /// Signs in at the title with Start and waits for the main menu.
        /// </summary>
        public IEnumerable<object> SignIn()
        {
            yield return Buttons.Start;
            yield return Until("GameStateOne", "MainMenu");
        }

        /// <summary>
        /// From the title, picks a mode in the Play menu and starts it.
        /// </summary>
        public IEnumerable<object> Start(string mode)
        {
            yield return SignIn();
            yield return Buttons.A;
            // The state is read again after each tap, as the iterator is lazy. A mode the menu
            // never shows keeps tapping until Run's two-minute limit.
            while (State("play") != mode)
            {
                yield return Buttons.DPadDown;
            }
            yield return Buttons.A;
            // The cast gives the lambda a type the script's switch can match.
            yield return (Func<bool>)(() => State("GameStateOne") != "MainMenu");
        }

        /// <summary>
        /// The save file's number under the named element.
        /// </summary>
        public int Saved(string name)
        {
            // A missing file or element throws, because the explicit int conversion rejects a null
            // element.
            return (int)XDocument.Load(SaveFile).Root.Element(name);
        }

        /// <summary>
        /// MonoGame expects one game a process: disposing one leaves its sound system marked as started
        /// after closing OpenAL, and its GL context queued for deletion after SDL has quit, which would
        /// crash the next game. Mark the sound system not started and drop the dead context.
        /// </summary>
        static void ResetMonoGame()
        {
            FieldInfo sound = typeof(SoundEffect).GetField("_systemState", BindingFlags.NonPublic | BindingFlags.Static);
            sound.SetValue(null, Enum.ToObject(sound.FieldType, 0));
            FieldInfo contexts = typeof(GraphicsDevice).GetField("_disposeContexts", BindingFlags.NonPublic | BindingFlags.Static);
            ((List<IntPtr>)contexts.GetValue(null)).Clear();
        }

        static FieldInfo Field(string name)
        {
            // Gives null for any name Game1 does not declare as a non-public instance field;
            // private fields of base classes are not found.
            return typeof(Game1).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance);
        }
    }
}
