// The host's part, as Unity and the Android side play it: the scene's object, Start, the clock,
// and each line of standard input sent to the object as a button or UnitySendMessage would.
using System;
using UnityEngine;

GameObject scene = new GameObject("AndroidCallUnity");
scene.AddComponent<YAdsController>();
scene.AddComponent<Test>();
scene.SendMessage("Start");
Time.Advance(5f);

string line;
while ((line = Console.ReadLine()) != null)
{
    string[] message = line.Split(' ', 2);
    scene.SendMessage(message[0], message.Length > 1 ? message[1] : null);
}
