/*
 * Drives the Play menu and the tutorial with scripted taps, recording game fields in Action steps
 * between taps and checking them after the game ends. PlayMenu and Tutorial build their scripts as
 * iterators, so each step is produced only when GamePlay reaches it.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace QTEChamp002.Tests
{
    /// <summary>
    /// The Play menu and the tutorial it starts.
    /// </summary>
    public class MenuTests
    {
        [Fact]
        public void ThePlayMenuWrapsRoundTheModesAndTheTrialStartsNoFullGameMode()
        {
            List<string> seen = new List<string>();
            // Each tap is followed by look, so seen gets one entry per button.
            GamePlay play = GamePlay.Run(p => PlayMenu(p, () => seen.Add(p.State("play") + " " + p.Get<int>("selectionposition"))));

            // Up from Tutorial wraps to WTF and Down wraps back to Tutorial; in the trial, A on
            // Intense is expected to leave the menu there, and B clears the choice to Suspended.
            Assert.Equal(new[] { "Tutorial 35", "WTF 75", "Tutorial 35", "Normal 45", "Intense 55", "Intense 55", "Suspended 45" }, seen);
            Assert.Equal("MainMenu", play.State("GameStateOne"));
            Assert.Equal("Suspended", play.State("GameStateTwo"));
            Assert.Equal("Play", play.State("root"));
        }

        static IEnumerable<object> PlayMenu(GamePlay play, Action look)
        {
            yield return play.SignIn();
            foreach (Buttons button in new[] { Buttons.A, Buttons.DPadUp, Buttons.DPadDown, Buttons.DPadDown, Buttons.DPadDown, Buttons.A, Buttons.B })
            {
                yield return button;
                yield return look;
            }
        }

        [Fact]
        public void TheTutorialAdvancesOnTheAskedButtonsOnlyAndEndsOnNormal()
        {
            // The value -1 shows whether the wrong-press check ever ran.
            int pointsAfterWrongPress = -1;
            GamePlay play = GamePlay.Run(p => Tutorial(p, () => pointsAfterWrongPress = p.Get<int>("points")));

            Assert.Equal(0, pointsAfterWrongPress);
            Assert.Equal("MainMenu", play.State("GameStateOne"));
            Assert.Equal("Suspended", play.State("root"));
            Assert.Equal("Normal", play.State("play"));
            Assert.Equal(15, play.Get<int>("points"));
        }

        static IEnumerable<object> Tutorial(GamePlay play, Action wrongPressed)
        {
            yield return play.Start("Tutorial");
            yield return play.Prompt;
            yield return 1;
            yield return play.Wrong;
            yield return wrongPressed;
            for (int step = 1; step <= 15; step++)
            {
                yield return play.Prompt;
                yield return 1;
                yield return play.Asked;
                // points copies step so that each lambda waits for its own count, from 1 to 15.
                int points = step;
                yield return (Func<bool>)(() => play.Get<int>("points") == points);
            }
            // After the fifteenth step, the tutorial is expected to return to the main menu with
            // Normal chosen.
            yield return play.Until("GameStateOne", "MainMenu");
        }
    }
}
