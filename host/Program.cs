// The host: plays the engine's part for the game. It builds the scenes, runs frames and takes
// typed commands, one a line, from standard input.
using System;

namespace Host
{
    public static class Program
    {
        public static void Main()
        {
            Commands commands = new Commands(Console.Out);
            commands.Boot();
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                if (line.Trim().Length > 0)
                {
                    commands.Execute(line.Trim());
                }
            }
        }
    }
}
