// Starts the game on the engine stand-in: `dotnet run --project example -- [SCENE] [--screen WxH]`,
// then runs the commands read from standard input (see README.md).
using System;

namespace Example {
	static class Program {
		static void Main(string[] args) {
			string scene = null;
			for (int i = 0; i < args.Length; i++) {
				if (args[i] == "--screen" && i + 1 < args.Length) {
					string[] wh = args[++i].Split('x');
					Host.SetScreen(int.Parse(wh[0]), int.Parse(wh[1]));
				} else scene = args[i];
			}
			Host.Start(scene);
			string line;
			while ((line = Console.ReadLine()) != null) {
				if (!Host.Execute(line)) break;
			}
		}
	}
}
