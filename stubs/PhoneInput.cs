// Stand-in for the phone's touch screen and hardware Back button, a device that a desktop lacks;
// not part of the game. The left mouse button is the finger, Escape is the Back button.
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;

namespace Archer_Defense
{
    public class PhoneInput : GameComponent
    {
        const string SDL = "libSDL2-2.0.so.0";
        [DllImport(SDL)] static extern int SDL_JoystickAttachVirtual(int type, int naxes, int nbuttons, int nhats);
        [DllImport(SDL)] static extern IntPtr SDL_JoystickOpen(int deviceIndex);
        [DllImport(SDL)] static extern int SDL_JoystickSetVirtualButton(IntPtr joystick, int button, byte value);
        [DllImport(SDL)] static extern void SDL_JoystickUpdate();

        static readonly MethodInfo AddEvent = typeof(TouchPanel).GetMethod("AddEvent",
            BindingFlags.NonPublic | BindingFlags.Static, null,
            new[] { typeof(int), typeof(TouchLocationState), typeof(Vector2) }, null);

        IntPtr joystick;
        bool backGedrückt = false;
        bool escapeVorher = false;
        ButtonState mausVorher = ButtonState.Released;
        int touchId = 0;

        public PhoneInput(Game game)
            : base(game)
        {
            game.IsMouseVisible = true;
            // 1 is a game controller; 4 is its Back button.
            joystick = SDL_JoystickOpen(SDL_JoystickAttachVirtual(1, 6, 15, 0));
        }

        /// <summary>
        /// A finger goes down (gedrückt true) or up at the position.
        /// </summary>
        public void touch(Vector2 position, bool gedrückt)
        {
            if (gedrückt)
                touchId++;
            AddEvent.Invoke(null, new object[] { touchId,
                gedrückt ? TouchLocationState.Pressed : TouchLocationState.Released, position });
        }

        /// <summary>
        /// Presses the Back button; the game reads it as pressed in its next update only.
        /// </summary>
        public void back()
        {
            setBack(true);
        }

        void setBack(bool gedrückt)
        {
            backGedrückt = gedrückt;
            SDL_JoystickSetVirtualButton(joystick, 4, (byte)(gedrückt ? 1 : 0));
            SDL_JoystickUpdate();
        }

        public override void Update(GameTime gameTime)
        {
            if (backGedrückt)
                setBack(false);
            bool escape = Keyboard.GetState().IsKeyDown(Keys.Escape);
            if (escape && !escapeVorher)
                back();
            escapeVorher = escape;

            MouseState maus = Mouse.GetState();
            if (maus.LeftButton != mausVorher)
                touch(new Vector2(maus.X, maus.Y), maus.LeftButton == ButtonState.Pressed);
            mausVorher = maus.LeftButton;
        }
    }
}
