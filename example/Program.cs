using System;
using UnityEngine;

/// <summary>
/// Starts the game as Unity would: dotnet run --project example -- SCENE [SEED], then one command
/// a line on standard input (see README).
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        if (args.Length == 0)
        {
            Console.WriteLine("usage: dotnet run --project example -- SCENE [SEED]   (SCENE: battle, 0, 1, 2 or 3)");
            return 2;
        }

        Host.Boot(args[0], args.Length > 1 ? int.Parse(args[1]) : 0);
        var host = new Host(Console.Out);
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            try
            {
                host.Execute(line);
            }
            catch (Exception e)
            {
                Console.WriteLine($"{e.GetType().Name}: {e.Message}");
            }
        }
        return 0;
    }
}
