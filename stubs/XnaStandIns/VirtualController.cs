// Stand-in for the Xbox 360 controller, which these machines lack: an SDL 2 virtual game controller,
// which MonoGame reports as connected at PlayerIndex.One, with its buttons pressed from the keyboard
// (A, B, X, Y; the arrows for the D-pad; L and R for the shoulders; Enter for Start; Escape for Back)
// or by Press and Release.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace XnaStandIns
{
    /// <summary>
    /// A virtual controller driven from the keyboard.
    /// </summary>
    public class VirtualController : GameComponent
    {
        const string Sdl = "libSDL2-2.0.so.0";

        [DllImport(Sdl)]
        static extern int SDL_JoystickAttachVirtual(int type, int axes, int buttons, int hats);

        [DllImport(Sdl)]
        static extern IntPtr SDL_JoystickOpen(int deviceIndex);

        [DllImport(Sdl)]
        static extern int SDL_JoystickSetVirtualButton(IntPtr joystick, int button, byte value);

        /// <summary>
        /// Each button with its key and its number among SDL's game controller buttons.
        /// </summary>
        static readonly Dictionary<Buttons, (Keys Key, int Number)> Layout = new Dictionary<Buttons, (Keys, int)>
        {
            { Buttons.A, (Keys.A, 0) },
            { Buttons.B, (Keys.B, 1) },
            { Buttons.X, (Keys.X, 2) },
            { Buttons.Y, (Keys.Y, 3) },
            { Buttons.Back, (Keys.Escape, 4) },
            { Buttons.Start, (Keys.Enter, 6) },
            { Buttons.LeftShoulder, (Keys.L, 9) },
            { Buttons.RightShoulder, (Keys.R, 10) },
            { Buttons.DPadUp, (Keys.Up, 11) },
            { Buttons.DPadDown, (Keys.Down, 12) },
            { Buttons.DPadLeft, (Keys.Left, 13) },
            { Buttons.DPadRight, (Keys.Right, 14) },
        };

        readonly IntPtr joystick;
        KeyboardState previousKeys;

        /// <summary>
        /// Attaches the controller; the game sees it from its next frames.
        /// </summary>
        public VirtualController(Game game)
            : base(game)
        {
            joystick = SDL_JoystickOpen(SDL_JoystickAttachVirtual(1, 6, 15, 0));
        }

        /// <summary>
        /// Only buttons in Layout exist here, so pressing any other, such as LeftStick, throws
        /// KeyNotFoundException. The six axes are never moved, so sticks and triggers always read
        /// at rest, unlike a real controller.
        /// </summary>
        public void Press(Buttons button)
        {
            SDL_JoystickSetVirtualButton(joystick, Layout[button].Number, 1);
        }

        public void Release(Buttons button)
        {
            SDL_JoystickSetVirtualButton(joystick, Layout[button].Number, 0);
        }

        /// <summary>
        /// Presses or releases a button when its key goes down or up, and leaves it alone otherwise.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            KeyboardState keys = Keyboard.GetState();
            foreach (KeyValuePair<Buttons, (Keys Key, int Number)> button in Layout)
            {
                if (keys.IsKeyDown(button.Value.Key) && previousKeys.IsKeyUp(button.Value.Key))
                {
                    Press(button.Key);
                }
                else if (keys.IsKeyUp(button.Value.Key) && previousKeys.IsKeyDown(button.Value.Key))
                {
                    Release(button.Key);
                }
            }
            previousKeys = keys;
        }
    }
}
