using System;

// Starts in MainMenu and runs one typed command a line, from standard input.
Scenes.Start();
string line;
while ((line = Console.ReadLine()) != null)
{
    Commands.Run(line);
}
