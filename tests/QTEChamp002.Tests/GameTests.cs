/*
 * Each test starts a fresh Game1 through GamePlay.Run and plays a script of taps and waits against
 * the game's private fields. Action steps copy values out while the game runs, and the asserts
 * check them once Run returns. Press is the shared step: it waits for a prompt, lets a caller edit
 * fields just before the tap, then taps the asked button or a wrong one. Fields are set directly
 * to skip long play, such as few lives so that one miss ends a game, or points near a goal.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace QTEChamp002.Tests
{
    /// <summary>
    /// Games: scoring and lives, the full-game modes, pause, game over, the trial's limits, the timer and the levels.
    /// </summary>
    public class GameTests
    {
        /// <summary>
        /// Waits for a prompt, runs an action, then presses the asked button or another one.
        /// </summary>
        static IEnumerable<object> Press(GamePlay play, bool right, Action before = null)
        {
            // Waiting on Prompt first puts the edits in before into a live prompt, not into the
            // Prepare phase or a result pause.
            yield return play.Prompt;
            if (before != null)
            {
                yield return before;
            }
            yield return right ? play.Asked : play.Wrong;
        }

        [Fact]
        public void ANormalGameScoresRightPressesAndEndsWhenTheLastLifeIsLost()
        {
            // These locals are written on the game thread; Run returns only after that thread's
            // game ends, so the asserts see the final values.
            int score = 0;
            int barLeft = 0;
            int livesAfterMiss = 0;
            GamePlay play = GamePlay.Run(p => new object[]
            {
                p.Start("Normal"), Press(p, true), (Func<bool>)(() => p.Get<bool>("pauseForResultDisplay")), 2, (Action)(() =>
                {
                    score = p.Get<int>("score");
                    barLeft = p.Get<string>("TimerBar").Length;
                }),
                Press(p, false), 2, (Action)(() => livesAfterMiss = p.Get<int>("lives")),
                Press(p, false, () => p.Set("lives", 2)), p.Until("GameStateOne", "Gameover"),
            });

            // A right press scores 1000 plus the length of TimerBar at that moment, e.g. 1025 for
            // a bar of 25; InRange rules out a bar read as empty.
            Assert.InRange(barLeft, 1, 40);
            Assert.Equal(1000 + barLeft, score);
            Assert.Equal(3, livesAfterMiss);
            Assert.Equal("Gameover", play.State("GameStateOne"));
        }

        [Fact]
        public void TheFullGameModesStartWithTheirOwnLivesAndFastFwdSkipsThePause()
        {
            int[] lives = new int[3];
            string[] modes = { "Intense", "WTF", "FastFwd" };
            int points = 0;
            bool pausedAfterRound = true;
            for (int mode = 0; mode < 3; mode++)
            {
                int index = mode;
                // Full-game modes need trial: false; only FastFwd adds a press, while the other
                // modes yield an empty step list.
                GamePlay.Run(p => new object[]
                {
                    p.Start(modes[index]), 2, (Action)(() => lives[index] = p.Get<int>("lives")),
                    modes[index] != "FastFwd" ? new object[0] : new object[]
                    {
                        Press(p, true), 3, (Action)(() =>
                        {
                            // Three frames after the tap ends, a result pause or a return to
                            // Prepare would show here; FastFwd is expected to show neither.
                            pausedAfterRound = p.Get<bool>("pauseForResultDisplay") || p.State("PhasePosition") == "Prepare";
                            points = p.Get<int>("points");
                        }),
                    },
                }, trial: false);
            }

            // Intense and FastFwd are expected to start with 2 lives and WTF with 3; the single
            // FastFwd right press gives 1 point.
            Assert.Equal(new[] { 2, 3, 2 }, lives);
            Assert.Equal(1, points);
            Assert.False(pausedAfterRound);
        }

        [Fact]
        public void PauseResumesRestartsAndLeavesForTheMainMenu()
        {
            List<string> seen = new List<string>();
            // The first pause is left with B; the second picks the item one step down, expected to
            // restart; the third goes two steps down to leave for the main menu.
            GamePlay play = GamePlay.Run(p => new object[]
            {
                p.Start("Normal"), p.Until("GameStateOne", "Gameplay"),
                Buttons.Start, (Action)(() => seen.Add("paused " + p.Get<bool>("paused") + " " + p.Get<int>("selectionposition"))),
                Buttons.B, (Action)(() => seen.Add("paused " + p.Get<bool>("paused"))),
                Buttons.Start, (Action)(() =>
                {
                    p.Set("Level", 3);
                    p.Set("score", 5000);
                }),
                Buttons.DPadDown, Buttons.A,
                (Action)(() => seen.Add(p.State("GameStateTwo") + " " + p.Get<int>("Level") + " " + p.Get<int>("score") + " " + p.Get<bool>("paused"))),
                Buttons.Start, Buttons.DPadDown, Buttons.DPadDown, Buttons.A,
            });

            Assert.Equal(new[] { "paused True 72", "paused False", "GameplayStart 1 0 False" }, seen);
            Assert.Equal("MainMenu", play.State("GameStateOne"));
            // Leaving the game is expected to put GameStateTwo and the Play menu's choice back to
            // Suspended and to clear paused.
            Assert.Equal("Suspended", play.State("GameStateTwo"));
            Assert.Equal("Suspended", play.State("play"));
            Assert.False(play.Get<bool>("paused"));
        }

        [Fact]
        public void GameOverSavesTheNewCrownAndOffersAnotherGameOrTheMainMenu()
        {
            int score = 0;
            SoundState ticking = SoundState.Stopped;
            int[] table = null;
            int[] saved = null;
            string again = null;
            int[] unsaved = null;
            // A right press on top of score 120000 is the first new crown; the second game clears
            // SelectedDevice before its crown, so that crown is not saved.
            GamePlay play = GamePlay.Run(p => new object[]
            {
                p.Start("Normal"), Press(p, true, () => p.Set("score", 120000)), 2, (Action)(() => score = p.Get<int>("score")),
                Press(p, false, () => p.Set("lives", 2)), p.Until("GameStateOne", "Gameover"), 10, (Action)(() =>
                {
                    // Read ten frames into the game over screen, once the table has been updated
                    // and written.
                    ticking = p.Get<SoundEffectInstance>("ticking").State;
                    table = new[] { p.Get<int>("yNormalScore1"), p.Get<int>("yNormalScore2"), p.Get<int>("yNormalScore3"), p.Get<int>("yNormalLastScore") };
                    saved = new[] { p.Saved("NormalScore1"), p.Saved("NormalScore2"), p.Saved("NormalScore3"), p.Saved("NormalLastScore") };
                }),
                Buttons.A, (Action)(() => again = p.State("GameStateTwo") + " " + p.Get<int>("score")),
                Press(p, false, () =>
                {
                    p.Set("lives", 2);
                    p.Set("score", 130000);
                    p.Set("SelectedDevice", null);
                }),
                p.Until("GameStateOne", "Gameover"), 10,
                (Action)(() => unsaved = new[] { p.Get<int>("yNormalScore1"), p.Get<int>("yNormalScore2"), p.Get<int>("yNormalScore3") }), Buttons.B,
            }, trial: false);

            // 120000 plus 1000 plus a bar of at most 40, e.g. 121012 for a bar of 12.
            Assert.InRange(score, 121000, 121040);
            Assert.Equal(SoundState.Playing, ticking);
            // Against the default table of 150000, 100000 and 50000, the new score is expected in
            // second place, 50000 drops out, and it also becomes the last score.
            Assert.Equal(new[] { 150000, score, 100000, score }, table);
            Assert.Equal(table, saved);
            Assert.Equal("GameplayStart 0", again);
            // With no storage device the second crown still pushes the table down once.
            Assert.Equal(new[] { 150000, 130000, score }, unsaved);
            Assert.Equal("MainMenu", play.State("GameStateOne"));
            Assert.Equal("Suspended", play.State("play"));
            Assert.Equal("Play", play.State("root"));
        }

        [Fact]
        public void TheTrialEndsAtLevelSixAndAt88000AndStaysATrial()
        {
            string levelEnd = null;
            GamePlay play = GamePlay.Run(p => new object[]
            {
                p.Start("Normal"), Press(p, true, () =>
                {
                    // Level 5 with points one short of pointGoal makes the right press raise the
                    // level to 6, where the trial is expected to end the game.
                    p.Set("Level", 5);
                    p.Set("points", p.Get<int>("pointGoal") - 1);
                }),
                p.Until("GameStateOne", "Gameover"), (Action)(() => levelEnd = p.Get<int>("Level") + " " + p.State("GameStateOne") + " " + p.Get<int>("lives")),
                Buttons.A, Press(p, true, () => p.Set("score", 87500)), (Func<bool>)(() => p.State("GameStateOne") != "Gameplay"), Buttons.Y,
            });

            // A held B or Y that ends the game is read by the game over screen too: B goes on to the main menu.
            Assert.Equal("6 Gameover 4", levelEnd);
            // 87500 plus a right press would pass 88000, so the score is expected to stop at that
            // limit.
            Assert.Equal(88000, play.Get<int>("score"));
            Assert.Contains(play.State("GameStateOne"), new[] { "Gameover", "MainMenu" });
            Assert.True(Guide.IsTrialMode);
        }

        [Fact]
        public void TheBarRunningOutCostsALife()
        {
            // Nothing is tapped after the prompt, so lives falling to 3 comes from the bar running
            // out.
            GamePlay play = GamePlay.Run(p => new object[] { p.Start("Normal"), p.Prompt, (Func<bool>)(() => p.Get<int>("lives") == 3), 2 });

            Assert.True(play.Get<bool>("pauseForResultDisplay"));
            Assert.Equal(0, play.Get<int>("score"));
            Assert.Equal("", play.Get<string>("TimerBar"));
        }

        [Fact]
        public void ReachingThePointGoalRaisesTheLevel()
        {
            // Points at 61 and a right press are expected to meet the first level's goal; the
            // final Prompt waits for level 2's first prompt.
            GamePlay play = GamePlay.Run(p => new object[] { p.Start("Normal"), Press(p, true, () => p.Set("points", 61)), p.Prompt });

            Assert.Equal(2, play.Get<int>("Level"));
            Assert.Equal(0, play.Get<int>("points"));
            // Level 2 is expected to restart points at 0 with a goal of 31 and to set
            // levelchanged.
            Assert.Equal(31, play.Get<int>("pointGoal"));
            Assert.True(play.Get<bool>("levelchanged"));
            Assert.Equal(Color.FromNonPremultiplied(247, 209, 0, 255), play.Get<Color>("LevelColor"));
        }
    }
}
