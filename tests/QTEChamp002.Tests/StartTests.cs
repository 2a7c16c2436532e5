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
            Assert.Equal(150000, play.Saved("NormalScore1"));
            Assert.Equal(100000, play.Saved("NormalScore2"));
            Assert.Equal(50000, play.Saved("NormalScore3"));
            Assert.Equal(1000, play.Saved("NormalLastScore"));
        }

        [Fact]
        public void BackAtTheTitleAndQuitInTheMainMenuAskBeforeQuitting()
        {
            GamePlay goBack = GamePlay.Run(p => new object[]
            {
                Buttons.Back, p.Until("GameStateOne", "PressStartQuit"), Buttons.B, p.Until("GameStateOne", "PressStart"),
            });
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
        static IEnumerable<object> QuitInTheMainMenu(GamePlay play, Buttons answer, Action asked)
        {
            foreach (object step in play.SignIn())
            {
                yield return step;
            }
            yield return Buttons.DPadDown;
            yield return Buttons.A;
            yield return asked;
            yield return answer;
            yield return play.Until("root", "Quit");
            yield return Buttons.B;
            yield return play.Until("GameStateOne", "PressStart");
        }

        [Fact]
        public void TheNextStartLoadsTheSavedTable()
        {
            string dataHome = null;
            int score = 0;
            GamePlay first = GamePlay.Run(p => LoseWithScore(p, () => score = p.Get<int>("score")), trial: false);
            dataHome = first.DataHome;
            int[] shown = null;
            GamePlay next = GamePlay.Run(p => ReadTheTables(p, () => shown = new[]
            {
                p.Get<int>("yNormalScore1"), p.Get<int>("yNormalScore2"), p.Get<int>("yNormalScore3"),
            }), dataHome: dataHome);

            Assert.Equal(160000, score);
            Assert.Equal(new[] { 160000, 150000, 100000 }, shown);
            Assert.Equal(160000, next.Get<int>("hiscore"));
            Assert.Equal(160000, next.Get<int>("lastscore"));
        }

        /// <summary>
        /// A Normal game that ends with a wrong press on the last life and a score past the first crown.
        /// </summary>
        static IEnumerable<object> LoseWithScore(GamePlay play, Action scored)
        {
            foreach (object step in play.Start("Normal"))
            {
                yield return step;
            }
            yield return play.Prompt;
            yield return (Action)(() =>
            {
                play.Set("score", 160000);
                play.Set("lives", 1);
            });
            yield return 2;
            yield return scored;
            yield return play.Wrong;
            yield return play.Until("GameStateOne", "Gameover");
            yield return 2;
        }

        /// <summary>
        /// The Play menu on Normal, then the start of a Normal game.
        /// </summary>
        static IEnumerable<object> ReadTheTables(GamePlay play, Action shown)
        {
            foreach (object step in play.SignIn())
            {
                yield return step;
            }
            yield return Buttons.A;
            yield return Buttons.DPadDown;
            yield return shown;
            yield return Buttons.A;
            yield return play.Until("GameStateTwo", "GameplayStart");
            yield return 2;
        }
    }
}
