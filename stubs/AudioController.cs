// Stand-in for the audio toolkit's AudioController: it plays nothing; it logs what is played and
// stopped, and keeps the music playing.
using UnityEngine;

public class AudioController
{
    public static AudioController Instance { get; } = new AudioController();
    public static string music { get; private set; } = string.Empty;

    public static void Play(string name)
    {
        Host.Log("sound " + name);
    }

    public static void Stop(string name, float fadeOut = 0f)
    {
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
        Host.Log("sound stop " + category);
    }

    public static void PauseAll(float fadeOut)
    {
        Host.Log("audio pause");
    }

    public static void UnpauseAll(float fadeIn)
    {
        Host.Log("audio resume");
    }
}
