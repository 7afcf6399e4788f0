/*
 * Entry point: builds the game, runs its loop until exit, and disposes it when Run returns.
 */
namespace ignition
{
    static class Program
    {
        // エントリーポイント
        static void Main(string[] args)
        {
            using (Game1 game = new Game1())
            {
                game.Run();
            }
        }
    }
}
