// The start: loads the main menu, then reads the player's verbs from standard input.
using System;

Host.Run("load MainMenu");
string line;
while ((line = Console.ReadLine()) != null)
{
    try
    {
        Host.Run(line);
    }
    catch (Exception e)
    {
        Console.WriteLine("Error: " + e.Message);
    }
}
