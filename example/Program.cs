using System;

/// <summary>
/// The start: loads a scene (Opening by default) and plays the commands read from standard input,
/// one a line, printing what each one brought.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        if (!Player.Load(args.Length > 0 ? args[0] : "Opening", Console.Out)) return;
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            if (!Player.Do(line, Console.Out)) return;
        }
    }
}
