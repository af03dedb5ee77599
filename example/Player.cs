using System;
using System.Collections;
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
        + "call [CLASS.]METHOD [INT], pause, resume, wait SECONDS, quit";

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
        int num = words.Length > 1 && int.TryParse(words[words.Length - 1], out int n) ? n : 0;
        bool done = true;
        switch (words[0])
        {
            case "quit":
                return false;
            case "tap":
                // Where the blank scene holds no active object of that name, one is made with a collider, as the real scene has it.
                var target = Host.Find(words[1]);
                if (target == null)
                {
                    target = Host.Make(words[1]);
                    target.AddComponent<Collider>();
                }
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
                done = Click(() => game.btn.BottomBtn("tap"), tool.bottom.obj, tool.action.btn_tap);
                break;
            case "back":
                done = Click(() => game.btn.BottomBtn("back"), tool.bottom.obj, tool.action.btn_back);
                break;
            case "item":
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
            case "tab":
                done = Click(() => game.btn.SystemBtn("tab", num), game.ui.hint.obj);
                break;
            case "call":
                Call(words[1], words.Length > 2 ? new object[] { num } : new object[0]);
                break;
            case "pause":
            case "resume":
                Host.Pause(words[0] == "pause");
                break;
            case "wait":
                float end = Time.time + float.Parse(words[1]);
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

    // A button takes a click only while it and the bar or group it sits on are shown. The text's tap
    // and back buttons take it over the move buttons too, as texts shown without a close-up need.
    static bool Click(Action press, params GameObject[] shown)
    {
        if (!shown.All(obj => obj.activeSelf)) return false;
        press();
        return true;
    }

    /// <summary>
    /// A button wired to a public method: of the scene script, or of the named class's component,
    /// which is made and started first where the blank scene has none.
    /// </summary>
    static void Call(string name, object[] args)
    {
        var owner = Host.script;
        int dot = name.IndexOf('.');
        if (dot != -1)
        {
            var type = typeof(GameManager).Assembly.GetType(name.Substring(0, dot));
            owner = (MonoBehaviour)typeof(UnityEngine.Object).GetMethod("FindObjectOfType").MakeGenericMethod(type).Invoke(null, null)
                ?? Host.Place(type);
            name = name.Substring(dot + 1);
        }
        var method = owner.GetType().GetMethods().First(m => m.Name == name && m.GetParameters().Length == args.Length);
        if (method.Invoke(owner, args) is IEnumerator routine) owner.StartCoroutine(routine);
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
        if (game.stage_num != -1 && game.ui.clear.obj.activeSelf) state += " | clear panel shown";
        if (game.stage_num != -1 && PlayerPrefs.GetInt(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name) == 1) state += " | stage saved";
        // The blank scene starts with every object shown: the result counts from ResultShow on.
        if (game is EndingManager ending && PlayerPrefs.GetString("CheckEnding") == "true") state += " | result " + (ending.result_obj.activeSelf ? "shown" : "closed");
        output.WriteLine(state);
    }
}
