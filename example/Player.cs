using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// Plays the engine's part for the example and the tests: loads a scene through the engine
/// stand-in, turns each command into a click or a call, steps the frames until no coroutine waits
/// (60 s of game time at most), then prints what the stand-ins logged and the state.
/// </summary>
public static class Player
{
    const string usage = "commands: tap NAME, left, right, center, next, back, item N, menu, menuclose, hint, hintclose, tab N, "
        + "nextstage, retry, joint, title, select, call [CLASS.]METHOD [INT], pause, resume, wait SECONDS, quit";

    // The clear panel's and the joint view's buttons, taken while either is shown.
    static readonly Dictionary<string, string> clear_buttons = new Dictionary<string, string>
    {
        ["nextstage"] = "Next", ["retry"] = "Retry", ["joint"] = "joint", ["title"] = "Title", ["select"] = "Select",
    };

    /// <summary>False when the scene has no script here.</summary>
    public static bool Load(string scene, TextWriter output)
    {
        int mark = Host.log.Count;
        Host.scripts = typeof(GameManager).Assembly;
        if (Host.Load(scene)) Host.Run();
        Report(mark, output);
        return !Host.ended;
    }

    /// <summary>False when the run is over: quit, or a scene with no script was loaded.</summary>
    public static bool Do(string line, TextWriter output)
    {
        int mark = Host.log.Count;
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return true;
        var game = GameManager.Instance;
        var tool = game.ui.tool;
        // A command missing its name or number, or whose number is no number or no item slot, goes to the usage line.
        int num = 0;
        bool numbered = words.Length > 1 && int.TryParse(words[words.Length - 1], out num);
        bool done = true;
        switch (words[0])
        {
            case "quit":
                return false;
            case "tap" when words.Length > 1:
                // Where the scene holds no object of that name with a collider, one is made with a collider, as the real scene has it.
                var target = Host.Find(words[1]);
                if (target == null)
                {
                    target = Host.Make(words[1]);
                    target.AddComponent<Collider>();
                }
                if (!target.activeSelf || !target.GetComponent<Collider>().enabled)
                    output.WriteLine("  " + words[1] + " takes no hit: " + (target.activeSelf ? "its collider is off" : "it is hidden"));
                Host.Tap(target);
                break;
            case "left":
                done = Click(() => game.btn.BottomBtn("left"), tool.bottom.obj, tool.move.obj, tool.move.btn_left);
                break;
            case "right":
                done = Click(() => game.btn.BottomBtn("right"), tool.bottom.obj, tool.move.obj, tool.move.btn_right);
                break;
            case "center":
                done = Click(() => game.btn.BottomBtn("center"), tool.bottom.obj, tool.move.obj, tool.move.btn_center);
                break;
            case "next":
                done = Click(() => game.btn.BottomBtn("tap"), tool.bottom.obj, tool.action.obj, tool.action.btn_tap);
                break;
            case "back":
                done = Click(() => game.btn.BottomBtn("back"), tool.bottom.obj, tool.action.obj, tool.action.btn_back);
                break;
            case "item" when numbered && num >= 0 && num < game.item.item_sprite.Length:
                var slot = game.item.item_sprite[num];
                done = slot.GetComponent<Collider>().enabled && Click(() => game.btn.BottomBtn("item", num), tool.bottom.obj, slot.gameObject);
                break;
            case "menu":
                done = Click(() => game.btn.TopBtn("menu"), tool.top.obj, tool.top.menu);
                break;
            case "hint":
                done = Click(() => game.btn.TopBtn("hint"), tool.top.obj, tool.top.hint);
                break;
            case "menuclose":
                done = Click(() => game.btn.SystemBtn("menuclose"), game.ui.menu.obj, game.ui.menu.close);
                break;
            case "hintclose":
                done = Click(() => game.btn.SystemBtn("hintclose"), game.ui.hint.obj);
                break;
            case "tab" when numbered:
                done = Click(() => game.btn.SystemBtn("tab", num), game.ui.hint.obj);
                break;
            case var command when clear_buttons.ContainsKey(command):
                done = (game.ui.clear.obj.activeSelf || game.ui.joint.obj.activeSelf) && Click(() => game.btn.SystemBtn(clear_buttons[command]));
                break;
            case "call":
                if (words.Length < 2 || words.Length > 2 && !numbered || !Call(words[1], words.Length > 2 ? new object[] { num } : new object[0])) goto default;
                break;
            case "pause":
            case "resume":
                Host.Pause(words[0] == "pause");
                break;
            case "wait" when words.Length > 1 && float.TryParse(words[1], out float seconds):
                float end = Time.time + seconds;
                while (Time.time < end && !Host.ended) Host.Step();
                break;
            default:
                output.WriteLine("  " + usage);
                return true;
        }
        if (!done) output.WriteLine("  no " + words[0] + " button is shown");
        Host.Run();
        Report(mark, output);
        return !Host.ended;
    }

    // A button takes a click only while it and the bar or group it sits on are shown.
    static bool Click(Action press, params GameObject[] shown)
    {
        if (!shown.All(obj => obj.activeSelf)) return false;
        press();
        return true;
    }

    /// <summary>
    /// A button wired to a public method: of the scene script, or of the named class's component,
    /// which is made and started first where the blank scene has none. False when there is no such method.
    /// </summary>
    static bool Call(string name, object[] args)
    {
        var owner = Host.script;
        var type = owner.GetType();
        int dot = name.IndexOf('.');
        if (dot != -1)
        {
            type = typeof(GameManager).Assembly.GetType(name.Substring(0, dot));
            name = name.Substring(dot + 1);
        }
        var method = type?.GetMethods().FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args.Length);
        if (method == null || !type.IsSubclassOf(typeof(MonoBehaviour))) return false;
        if (dot != -1)
        {
            owner = (MonoBehaviour)typeof(UnityEngine.Object).GetMethod("FindObjectOfType").MakeGenericMethod(type).Invoke(null, null)
                ?? Host.Place(type);
        }
        object result = null;
        try
        {
            result = method.Invoke(owner, args);
        }
        catch (Exception e)
        {
            Host.Report(e);
        }
        if (result is IEnumerator routine) owner.StartCoroutine(routine);
        return true;
    }

    static void Report(int mark, TextWriter output)
    {
        foreach (var line in Host.log.Skip(mark)) output.WriteLine("  " + line);
        if (Host.ended) return;
        var game = GameManager.Instance;
        string state = "[" + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name + "]";
        if (game.stage_num != -1) state += " screen " + game.screen.now_screen + " " + game.screen.GetLocationName();
        state += " | close-up " + (game.up_screen.now_up == string.Empty ? "-" : game.up_screen.now_up);
        state += " | " + (game.ui.tool.bottom.text_frame.activeSelf ? game.ui.chara.name_labels.text + "「" + game.ui.text.text_labels.text + "」" : "-");
        state += " | items " + string.Join(" ", game.item.box_state.Where(s => s != string.Empty).Select(s => game.item.item_state.StartsWith(s) ? "*" + s : s));
        // The menu, hint, clear and joint panels are a stage's: the other scenes leave them as they are.
        if (game.stage_num != -1)
        {
            int tab = Array.FindIndex(game.ui.hint.tabs, t => t.activeSelf);
            if (game.ui.menu.obj.activeSelf) state += " | menu open: " + game.ui.menu.st_num_01.spriteName;
            if (game.ui.hint.obj.activeSelf && tab != -1) state += " | hint tab " + tab + ": " + game.ui.hint.hint_labels[tab].text;
            if (game.ui.clear.obj.activeSelf) state += " | clear panel shown";
            if (game.ui.joint.obj.activeSelf) state += " | joint view shown";
            if (PlayerPrefs.GetInt(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name) == 1) state += " | stage saved";
        }
        // The blank scene starts with every object shown: the result counts from ResultShow on.
        if (game is EndingManager ending && PlayerPrefs.GetString("CheckEnding") == "true") state += " | result " + (ending.result_obj.activeSelf ? "shown" : "closed");
        output.WriteLine(state);
    }
}
