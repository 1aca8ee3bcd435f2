// Starts the game on the stand-in engine and reads the host's commands, one a line, until the
// input ends or the game quits.
using System;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        GameHost host = new GameHost();
        host.Run(GameHost.FrameTime * 2);
        string line;
        while (!Engine.quitRequested && (line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length == 0) continue;
            try
            {
                string output = host.Execute(line.Trim());
                if (output != null) Console.WriteLine(output);
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
            {
                Console.WriteLine("error: bad arguments in '" + line.Trim() + "'");
            }
        }
    }
}
