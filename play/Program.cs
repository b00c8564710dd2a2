// The start: builds the scene in code, then reads typed commands, one a line, until quit or the end
// of input. The game's log goes to standard error; the screen goes to standard output.
using System;

public static class Program
{
    public static int Main(string[] args)
    {
        SceneBuilder.Load();
        var console = new GameConsole(Console.WriteLine);
        bool echo = Console.IsInputRedirected;
        Console.WriteLine("Commands: look, tap NAME [N], drag FROM TO, touch [NAME], wait SECONDS, pause, resume, quit.");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (echo)
                Console.WriteLine("> " + line);
            if (!console.Run(line))
                break;
        }
        return 0;
    }
}
