namespace QTEChamp002
{
    /// <summary>
    /// The main class.
    /// </summary>
    internal static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        private static void Main(string[] args)
        {
            using (var game = new Game1())
            {
                // Added before Run, so it is initialized and updated alongside the game.
                game.Components.Add(new XnaStandIns.VirtualController(game));
                game.Run();
            }
        }
    }
}
