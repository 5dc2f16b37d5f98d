namespace Archer_Defense
{
    /// <summary>
    /// The start: the game with the stand-in for the phone's touch screen and Back button.
    /// </summary>
    static class Program
    {
        static void Main()
        {
            using (Game1 game = new Game1())
            {
                game.Components.Add(new PhoneInput(game));
                game.Run();
            }
        }
    }
}
