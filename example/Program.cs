/*
 * Starts the game at its menu and reads commands from standard input (see Player). What the
 * scripts log goes where a Unity player's log goes, out of sight; the screen's contents, sounds
 * and errors are printed.
 */
using System;
using System.IO;

static class Program
{
    static void Main()
    {
        TextWriter output = Console.Out;
        Console.SetOut(TextWriter.Null);
        Player player = new Player(output);
        string line;
        while (!player.Done && (line = Console.ReadLine()) != null)
            player.Execute(line);
    }
}
