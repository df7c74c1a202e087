/*
 * Drives the stubbed engine from standard input: after the menu load and one frame, each line's
 * words click a named button, set an axis, set a frame count or press a key, then the frames run
 * and a report is printed.
 */
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Plays the host's part: builds the scenes, and runs frames of 1/50 s from the lines typed on
/// standard input, one line for one frame or for xN frames.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Scenes.Hook();
        SceneManager.LoadScene("FinalMenu");
        Engine.Frame(0.02f);
        Report();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            int frames = 1;
            foreach (string word in line.Split(' ', StringSplitOptions.RemoveEmptyEntries))
            {
                // MouseX=1.5 and MouseX:1.5 both set the axis named Mouse X to 1.5, and x5 runs
                // five frames.
                string[] parts = word.Split('=', ':');
                if (word.StartsWith("click:"))
                    GameObject.Find(parts[1])?.GetComponent<Button>().onClick.Invoke();
                else if (parts.Length == 2)
                    Input.axes[parts[0].Replace("Mouse", "Mouse ")] = float.Parse(parts[1], CultureInfo.InvariantCulture);
                else if (word[0] == 'x')
                    frames = int.Parse(word.Substring(1));
                else
                    Input.keysDown.Add(Enum.Parse<KeyCode>(word));
            }
            for (int i = 0; i < frames; i++)
                Engine.Frame(0.02f);
            // An axis holds for every frame of its line, but Engine.Frame clears pressed keys
            // after the first.
            Input.axes.Clear();
            Report();
        }
    }

    static void Report()
    {
        string report = "> " + SceneManager.GetActiveScene().name;
        if (GameObject.Find("Player") != null)
            report += " " + FPSController.currentGameObject.name + " " + FPSController.currentGameObject.transform.position;
        Console.WriteLine(report);
    }
}
