// The start: `components` runs the example of the library parts; otherwise the game is played
// with commands from standard input (`pic` plays with pictures).
using System;
using System.Globalization;
using UnityEngine;

if (args.Length > 0 && args[0] == "components") {
	ComponentsScene.Run();
	return;
}
GameScene.StartRankServer();
GameScene.Build(args.Length > 0 && args[0] == "pic");
Engine.Run(1f);
Console.WriteLine("keys: left = blue, up = green, right = red; also: wait N, continue, restart, quit");
Console.WriteLine(GameScene.Status());
for (string line; !Engine.Quitting && (line = Console.ReadLine()) != null;) {
	string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
	switch (words.Length > 0 ? words[0] : "") {
		case "left": GameScene.Press(KeyCode.LeftArrow); break;
		case "up": GameScene.Press(KeyCode.UpArrow); break;
		case "right": GameScene.Press(KeyCode.RightArrow); break;
		case "wait" when words.Length > 1: Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture)); break;
		case "continue": GameScene.Continue(); break;
		case "restart": GameScene.Restart(); break;
		case "quit": GameScene.Press(KeyCode.Escape); break;
		default: Console.WriteLine("commands: left, up, right, wait N, continue, restart, quit"); continue;
	}
	Console.WriteLine(GameScene.Status());
}
