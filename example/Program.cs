// The host's part: loads a scene built in code, then runs frames for the commands typed on stdin.
using System;
using UnityEngine;

var scene = args.Length > 0 ? args[0] : "town";
if (!Scenes.Load(scene))
{
    Console.WriteLine($"unknown scene: {scene} (town or old)");
    return 1;
}
Engine.Frame(Host.Step);
string line;
while (!Engine.quit && (line = Console.ReadLine()) != null)
    Host.Command(line);
return 0;
