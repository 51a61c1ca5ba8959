// The start command: dotnet run --project host -- [script] [--data DIR] [--seed N]
// The script's commands come from the named file, or from standard input. See README.md.
using System;
using System.IO;

public static class Program
{
	public static int Main (string[] args)
	{
		string script = null, data = null;
		int seed = 1;
		for (int i = 0; i < args.Length; i++) {
			if (args [i] == "--data") {
				data = args [++i];
			} else if (args [i] == "--seed") {
				seed = int.Parse (args [++i]);
			} else {
				script = args [i];
			}
		}
		GameHost host = new GameHost (data, seed);
		host.Start ();
		using (TextReader input = script != null ? new StreamReader (script) : Console.In) {
			host.Run (input);
		}
		if (host.quit) {
			Console.WriteLine ("Application.Quit: the game ended the run");
		}
		return 0;
	}
}
