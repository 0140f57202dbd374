using System;

namespace Example
{
    /// <summary>
    /// Plays Unity's part for the map creator: builds the scene, then reads the player's
    /// commands from standard input, one a line.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            Console.WriteLine(Player.Help);
            var player = new Player();
            Console.Write(player.Run("show"));

            string line;
            while ((line = Console.ReadLine()) != null)
            {
                Console.WriteLine("> " + line);
                Console.Write(player.Run(line));
            }
        }
    }
}
