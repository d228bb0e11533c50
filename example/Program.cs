using System;

namespace Example
{
    /// <summary>Starts the game and plays it from commands typed (or piped) on standard input.</summary>
    public static class Program
    {
        public static void Main()
        {
            var host = new Host(Console.WriteLine);
            string line;
            while (!host.Quit && (line = Console.ReadLine()) != null)
            {
                host.Run(line);
            }
        }
    }
}
