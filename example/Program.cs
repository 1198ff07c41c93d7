using System;
using UnityEngine.SceneManagement;

/// <summary>
/// Starts the "Shop" scene and reads one command a line from standard input (see README).
/// </summary>
public static class Program
{
    public static void Main()
    {
        Scenes.Register();
        SceneManager.LoadScene(0);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (line.Trim() == "quit")
            {
                break;
            }
            Console.WriteLine(Commands.Execute(line));
        }
        UnityEngine.PlayerPrefs.Save();
    }
}
