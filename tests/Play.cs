using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Loads scenes and gives commands the way the example does.</summary>
static class Play
{
    public static GameManager Game { get { return GameManager.Instance; } }
    public static string Text { get { return Game.ui.text.text_labels.text; } }

    /// <summary>Starts a scene afresh: no saved prefs, no ad showing, an empty log.</summary>
    public static void Load(string scene)
    {
        PlayerPrefs.DeleteAll();
        AdManager.Instance.banners.Clear();
        AdManager.Instance.rectangles.Clear();
        Host.log.Clear();
        Assert.True(Player.Load(scene, TextWriter.Null));
    }

    /// <summary>Stage01 past its intro, on the opening screen.</summary>
    public static void Stage01()
    {
        Load("Stage01");
        Do("next", "next", "back", "back");
    }

    /// <summary>Adds to the named event of a component a listener that notes its name, as the inspector would wire it.</summary>
    public static void Wire(Component component, string field, List<string> fired)
    {
        var e = (UnityEvent)component.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(component);
        e.AddListener(() => fired.Add(field));
    }

    public static void Do(params string[] commands)
    {
        foreach (var command in commands) Player.Do(command, TextWriter.Null);
        Assert.DoesNotContain(Host.log, line => line.StartsWith("error"));
    }
}
