/*
 * Tests the game from launch: the title screen, signing in with Start, the quit prompts, and the
 * save file that carries the score table from one run to the next. Each run gets its own data
 * folder unless dataHome is passed, which is how the last test starts a second game on the first
 * one's save.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Xunit;

namespace QTEChamp002.Tests
{
    /// <summary>
    /// The title screen, signing in with the save file, and quitting.
    /// </summary>
    public class StartTests
    {
        [Fact]
        public void TheWindowOpensOnTheTitleScreenWithTheMenuMusic()
        {
            MediaState music = MediaState.Stopped;
            int width = 0;
            int height = 0;
            // Values are read in an Action on the game thread while the game runs, ten frames
            // after start.
            GamePlay play = GamePlay.Run(p => new object[] { 10, (Action)(() =>
            {
                music = MediaPlayer.State;
                width = p.Game.GraphicsDevice.PresentationParameters.BackBufferWidth;
                height = p.Game.GraphicsDevice.PresentationParameters.BackBufferHeight;
            }) });

            Assert.Equal("PressStart", play.State("GameStateOne"));
            Assert.Equal("Suspended", play.State("GameStateTwo"));
            Assert.Equal(1280, width);
            Assert.Equal(720, height);
            Assert.Equal(MediaState.Playing, music);
        }

        [Fact]
        public void StartSignsInCreatesTheDefaultSaveAndOpensTheMainMenu()
        {
            GamePlay play = GamePlay.Run(p => p.SignIn());

            Assert.NotNull(Gamer.SignedInGamers[PlayerIndex.One]);
            Assert.Equal("Play", play.State("root"));
            Assert.False(play.Get<bool>("loadingScores"));
            // A fresh data folder has no save, so these are the defaults the game writes on
            // sign-in.
            Assert.Equal(150000, play.Saved("NormalScore1"));
            Assert.Equal(100000, play.Saved("NormalScore2"));
            Assert.Equal(50000, play.Saved("NormalScore3"));
            Assert.Equal(1000, play.Saved("NormalLastScore"));
        }

        [Fact]
        public void BackAtTheTitleAndQuitInTheMainMenuAskBeforeQuitting()
        {
            // B declines the quit prompt and returns to PressStart; the script then ends and
            // GamePlay exits the game itself, which sets Finished.
            GamePlay goBack = GamePlay.Run(p => new object[]
            {
                Buttons.Back, p.Until("GameStateOne", "PressStartQuit"), Buttons.B, p.Until("GameStateOne", "PressStart"),
            });
            // A confirms; the game is expected to exit on its own within the 600-frame wait,
            // before the script ends, so Finished stays false.
            GamePlay quit = GamePlay.Run(p => new object[] { Buttons.Back, p.Until("GameStateOne", "PressStartQuit"), Buttons.A, 600 });
            string asked = null;
            GamePlay menu = GamePlay.Run(p => QuitInTheMainMenu(p, Buttons.B, () => asked = p.State("quit")));
            GamePlay menuQuit = GamePlay.Run(p => QuitInTheMainMenu(p, Buttons.A, () => { }));

            Assert.True(goBack.Finished);
            Assert.False(quit.Finished);
            Assert.Equal("ConfirmQuit", asked);
            Assert.True(menu.Finished);
            Assert.Equal("PressStart", menu.State("GameStateOne"));
            Assert.False(menuQuit.Finished);
        }

        /// <summary>
        /// Quit in the main menu, then the answer; after B, B again goes back to the title.
        /// </summary>
        static object[] QuitInTheMainMenu(GamePlay play, Buttons answer, Action asked)
        {
            // asked runs right after A opens the quit prompt, before the answer is tapped.
            return new object[]
            {
                play.SignIn(), Buttons.DPadDown, Buttons.A, asked, answer, play.Until("root", "Quit"), Buttons.B,
                play.Until("GameStateOne", "PressStart"),
            };
        }

        [Fact]
        public void TheNextStartLoadsTheSavedTable()
        {
            // Score 160000 and lives 1 make the wrong press end the game with a new top score,
            // saved with trial off.
            GamePlay first = GamePlay.Run(p => new object[]
            {
                p.Start("Normal"), p.Prompt, (Action)(() =>
                {
                    p.Set("score", 160000);
                    p.Set("lives", 1);
                }),
                2, p.Wrong, p.Until("GameStateOne", "Gameover"), 2,
            }, trial: false);
            int[] shown = null;
            // The second run reuses the first run's folder, so the table shown in the Play menu
            // and hiscore and lastscore come from that file.
            GamePlay next = GamePlay.Run(p => new object[]
            {
                p.SignIn(), Buttons.A, Buttons.DPadDown, (Action)(() => shown = new[]
                {
                    p.Get<int>("yNormalScore1"), p.Get<int>("yNormalScore2"), p.Get<int>("yNormalScore3"),
                }),
                Buttons.A, p.Until("GameStateTwo", "GameplayStart"), 2,
            }, dataHome: first.DataHome);

            // 160000 takes first place and pushes the defaults down.
            Assert.Equal(new[] { 160000, 150000, 100000 }, shown);
            Assert.Equal(160000, next.Get<int>("hiscore"));
            Assert.Equal(160000, next.Get<int>("lastscore"));
        }
    }
}
