using System;

// Plays the game from standard input, one command a line, until quit or the end of the input.
var game = new Game();
Console.WriteLine(game.View());
for (string line = Console.ReadLine(); line != null && line.Trim() != "quit"; line = Console.ReadLine())
{
    try
    {
        Console.WriteLine(game.Run(line));
    }
    catch (Exception e)
    {
        Console.WriteLine("Cannot do that now: " + e.Message);
    }
}
