using UnityEngine;

/// <summary>
/// The start: plays the engine player's part. It registers the scenes, starts the one named or
/// numbered on the command line (default 0), then runs the commands typed at it.
/// Usage: Host [SCENE] [--screen WxH]
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        Scenes.Register();
        string scene = "0";
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--screen" && i + 1 < args.Length)
            {
                var size = args[++i].Split('x');
                Screen.width = int.Parse(size[0]);
                Screen.height = int.Parse(size[1]);
            }
            else scene = args[i];
        }
        int index = Player.SceneIndex(scene);
        if (index < 0)
        {
            System.Console.Error.WriteLine("no scene " + scene);
            return 2;
        }
        Commands.Start(index);
        new Commands().Run(System.Console.In);
        return 0;
    }
}
