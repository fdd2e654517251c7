// A stand-in for the XNA Framework 3.1: Backspace typed in the program's console is the game pad's
// Back button.
using System;

namespace Microsoft.Xna.Framework.Input
{
    public static class GamePad
    {
        public static GamePadState GetState(PlayerIndex playerIndex)
        {
            bool back = false;
            while (!Console.IsInputRedirected && Console.KeyAvailable)
            {
                back |= Console.ReadKey(true).Key == ConsoleKey.Backspace;
            }
            return new GamePadState { Buttons = new GamePadButtons { Back = back ? ButtonState.Pressed : ButtonState.Released } };
        }
    }

    public struct GamePadState
    {
        public GamePadButtons Buttons { get; internal set; }
    }

    public struct GamePadButtons
    {
        public ButtonState Back { get; internal set; }
    }

    public enum ButtonState { Released, Pressed }
}
