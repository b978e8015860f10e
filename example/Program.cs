using System;

// The start: loads Home, then reads the player's commands from standard input.
Console.WriteLine(Player.Help);
Scenes.Start();
for (string line; (line = Console.ReadLine()) != null;)
{
    string status;
    try
    {
        status = Player.Run(line);
    }
    catch (Exception e)
    {
        status = "error: " + e.Message;
    }
    if (status == null) break;
    Console.WriteLine(status);
}
