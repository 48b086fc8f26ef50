using UnityEngine;

public static class Program
{
    public static void Main()
    {
        Player.Begin();
        LauncherScene.Build().SetActive(true);
        Player.Run();
    }
}
