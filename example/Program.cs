// Starts the module as the game would and prints what the HUD and the sky show for a few game hours.
using UnityEngine;

UnityEngine.Random.InitState(7);
Host host = new();
host.StartScene();
host.OpenHud();

for (int i = 0; i <= 12; i++)
{
    EnviroTime sky = host.Sky.Time;
    Console.WriteLine($"{host.Hud("Day_Text")} | {host.Hud("Counter_Text")} | {host.Hud("TimeOfDay_Text")} | {host.Hud("Hour_Text")}"
                      + $" || sky {sky.Hours:00}:{sky.Minutes:00}, weather {host.Sky.GetCurrentWeatherPreset().name}");
    // 30 game minutes: a game minute is 2 real seconds.
    host.Frames(120);
}
