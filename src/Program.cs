using WelvoDex;
using Microsoft.Xna.Framework;

namespace WelvoDex
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main(string[] args)
        {

            // The using block disposes the game's graphics and content after Run returns.
            using (Game_000_Zero game1 = new Game_000_Zero())
            {
                game1.Run();
            }
        }
    }
}
