// The start: loads the game's one scene as Unity would and runs its first frame, then reads typed
// commands from standard input, one a line (wait S, e, r, OBJECT METHOD [ARG]); after each it prints
// what changed on the screen. Debug.Log goes to standard error.
using System;
using System.Collections.Generic;

var scene = GameScene.Build();
var shown = new Dictionary<string, string>();
void Show(string command)
{
    Console.WriteLine("> " + command);
    foreach (var (what, value) in scene.Screen())
        if (!shown.TryGetValue(what, out var old) || old != value)
            Console.WriteLine($"  {what}: {shown[what] = value}");
}

scene.Wait(GameScene.Step);
Show("(first frame)");
for (string line; (line = Console.ReadLine()) != null;)
{
    try { scene.Command(line); }
    catch (Exception e) { Console.Error.WriteLine($"{line}: {e.Message}"); }
    Show(line);
}
