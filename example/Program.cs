using System;
using UnityEngine;

// The start: the prefs file is the first argument (game.prefs.json by default), then commands
// are read from standard input, one a line, until quit or the end of the input.
Engine.Prefs(args.Length > 0 ? args[0] : "game.prefs.json");
Host.Start();
string line;
while (Engine.running && (line = Console.ReadLine()) != null)
{
	string said = Host.Run(line);
	if (said.Length > 0)
	{
		Console.WriteLine(said);
	}
}
