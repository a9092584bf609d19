using System;
using System.IO;

/// <summary>
/// The start: `dotnet run --project example [FILE]` plays the game from commands, one a line, read
/// from FILE or from standard input, and prints a state line after each.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
        Session session = new Session(Environment.TickCount);
        Console.WriteLine(session.State());
        string line;
        while ((line = input.ReadLine()) != null)
        {
            if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#"))
                continue;
            Console.WriteLine("> " + line);
            Console.WriteLine(session.Do(line));
        }
    }
}
