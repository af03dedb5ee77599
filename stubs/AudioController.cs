// Stand-in for the audio toolkit's AudioController: it plays nothing; it keeps and logs what is
// playing (sound effects, the music, the pause).
using System.Collections.Generic;
using UnityEngine;

public class AudioController
{
    public static AudioController Instance { get; } = new AudioController();
    /// <summary>Sound effects played and not stopped.</summary>
    public static readonly HashSet<string> playing = new HashSet<string>();
    public static string music { get; private set; } = string.Empty;
    public static bool paused { get; private set; }

    public static void Play(string name)
    {
        playing.Add(name);
        Host.Log("sound " + name);
    }

    public static void Stop(string name, float fadeOut = 0f)
    {
        playing.Remove(name);
        Host.Log("sound stop " + name);
    }

    public static void PlayMusic(string name)
    {
        music = name;
        Host.Log("music " + name);
    }

    public static void StopMusic(float fadeOut)
    {
        Host.Log("music stop " + music);
        music = string.Empty;
    }

    /// <summary>The sound effects make up the one category that the scripts stop.</summary>
    public static void StopCategory(string category, float fadeOut)
    {
        playing.Clear();
        Host.Log("sound stop " + category);
    }

    public static void PauseAll(float fadeOut)
    {
        paused = true;
        Host.Log("audio pause");
    }

    public static void UnpauseAll(float fadeIn)
    {
        paused = false;
        Host.Log("audio resume");
    }
}
