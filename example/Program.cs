using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;

// The start: loads the menu, runs one frame, then one typed command a line until the input ends.
CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
Scenes.Register();
SceneManager.LoadScene(0);
EngineLoop.Frame();
string line;
while ((line = Console.ReadLine()) != null)
{
    Commands.Run(line);
}
