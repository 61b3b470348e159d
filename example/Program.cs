// The start: builds the scenes, then plays them from commands typed one a line until the input ends
// or Quit is clicked; an exception from a command is printed, as Unity's console would, and the
// player goes on.
using System;
using UnityEngine;

Scenes.Open();
for (string line; Player.running && (line = Console.ReadLine()) != null;)
{
    try
    {
        Commands.Run(line);
    }
    catch (Exception e)
    {
        Console.WriteLine(e.GetType().Name + ": " + e.Message);
    }
}
