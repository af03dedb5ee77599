/*
 * Runs one game scene from start to finish. Awake reads the stage number from the scene name, and
 * Start sets up the UI, item, screen and close-up (up_screen) managers before loading the hint
 * text. Update turns each mouse press into a 2D or 3D hit and passes the hit object to Gimmic,
 * which may open a close-up and then dispatches by object name in CommonGimmic. Dialog plays from
 * stage_text events through TextShow, TextRun and TextChange, with text_pointer tracking the
 * current line. Screen moves, menus, item inspection, ad banners and scene loads all share the
 * blocker objects and ads_limiter, so calls that show or hide one view also adjust input blocking
 * and banners.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// The base class is a generic singleton MonoBehaviour keyed on this type. Most methods below use
/// the inspector references in this class without null checks, so those references must be assigned
/// in the scene.
/// </summary>
public class GameManager : SingletonMonoBehaviour<GameManager>
{
    // カメラ
    public GameObject main_camera;
    /// <summary>
    /// Update uses this camera to turn the click position into world space for the 2D overlap test.
    /// 3D picks use Camera.main instead.
    /// </summary>
    public GameObject ui_camera;
    public GameObject up_camera;
    // ゲーム
    public UIManager ui;
    public BtnManager btn;
    public ScreenManager screen;
    public UpscreenManager up_screen;
    public ItemManager item;
    /// <summary>
    /// TextShow searches these dialog events by event_name and uses the first match. Each event's
    /// parameters list is indexed by text_pointer.
    /// </summary>
    public List<TextEvent> stage_text; // ステージテキスト

    // ヒントテキストデータ
    public string hint_dl { get; set; }
    /// <summary>
    /// HintTextInit fills these three fields in order. They are then passed together to the hint
    /// UI.
    /// </summary>
    public string answer_dl { get; set; }
    public string hint2_dl { get; set; }

    /// <summary>
    /// Awake parses this from the scene name. It is -1 outside "Stage" scenes, which skips
    /// StageUpdate, and 8 enables some character dialog and sends "Next" to the Result scene.
    /// </summary>
    public int stage_num { get; set; }
    /// <summary>
    /// Index of the dialog line currently shown within ui.text.now_event. TextShow sets it,
    /// TextChange advances it and TextClose resets it to 0.
    /// </summary>
    public int text_pointer { get; set; }

    /// <summary>
    /// Gimmic sets this to true for 0.05 s after each 3D hit and ignores taps while it is true.
    /// </summary>
    public bool gimmic_limiter { get; set; }
    /// <summary>
    /// While this is true, most banner, rectangle and interstitial calls are skipped. StageClear
    /// sets it to false before showing the clear screen.
    /// </summary>
    public bool ads_limiter { get; set; }

    // Flag Infomation
    public int intro_flg { get; set; }
    public int clear_flg { get; set; }

    // Screen
    public int start_location;
    [HideInInspector]
    public float wall_cnt;
    public bool wall_flg { get; set; }

    protected virtual void Awake()
    {
        // ステージ番号を入手
        if (SceneManager.GetActiveScene().name.Contains("Stage") == true)
        {
            // Substring(5) drops the first five characters, so "Stage03" gives "03" and stage_num
            // 3. The check is Contains, so int.Parse throws a FormatException if the text left
            // after five characters is not a number.
            stage_num = int.Parse(SceneManager.GetActiveScene().name.Substring(5));
        }
        else
        {
            // -1 marks a non-stage scene. Update tests this value before calling StageUpdate.
            stage_num = -1;
        }

        // The black screen is set in Awake so that it is in place before Start's initialization
        // begins.
        ui.SetBlackScreen();
    }

    /// <summary>
    /// Unity runs this Start as a coroutine. Managers are initialized first, then the scene moves
    /// to the start location, waits one second, starts ads without waiting, and waits for the hint
    /// text before InitStage runs.
    /// </summary>
    protected virtual IEnumerator Start()
    {
        ui.InitUI();
        item.InitItem();
        screen.InitScreen();
        up_screen.InitUpscreen();
        // This blocks input on the main screen during startup. It is switched off again by
        // UpscreenClose, MenuClose, HintMenuClose and ScreenActive(true).
        screen.blocker.SetActive(true);
        // Adding an empty string turns the number into text. It reaches LocationMove's default
        // branch, which parses it back and moves there directly, then updates the location label
        // and buttons and fires LocationEvent.
        LocationMove(start_location + string.Empty);
        yield return new WaitForSeconds(1f);
        // This is not yielded on, so ad setup runs alongside the hint download that follows.
        StartCoroutine(AdsInit());
        yield return StartCoroutine(HintTextInit(stage_num));
        InitStage();
    }

    /// <summary>
    /// Empty, non-virtual hook that Start calls last, after the hint text has loaded.
    /// </summary>
    protected void InitStage()
    {
    }

    protected IEnumerator AdsInit()
    {
        // The ad manager instance may be absent, so initialization is skipped when it is null.
        if (AdManager.Instance != null)
        {
            AdManager.Instance.Init();
        }
        yield return null;
    }

    protected IEnumerator HintTextInit(int num)
    {
        // The single loader ui.text_dl is reused for all three downloads. Each Init must finish
        // before its GetData runs, or the read would return data from the wrong file.
        yield return ui.text_dl.Init(num, new[] { "hint01" });
        // The same key "hint" is read after both the "hint01" and the "hint02" loads. The Init
        // call just before each read decides which file the value comes from, so the Init/GetData
        // pairs must stay in this order.
        hint_dl = ui.text_dl.GetData("hint");
        yield return ui.text_dl.Init(num, new[] { "answer" });
        answer_dl = ui.text_dl.GetData("answer");
        yield return ui.text_dl.Init(num, new[] { "hint02" });
        hint2_dl = ui.text_dl.GetData("hint");

        ui.hint.SetHintText(hint_dl, answer_dl, hint2_dl);
    }

    /// <summary>
    /// On a left-button press, a 2D collider under the pointer takes precedence. A 3D raycast from
    /// the main camera is tried only when no 2D collider is hit.
    /// </summary>
    void Update()
    {
        if (Input.GetMouseButtonDown(0) == true)
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;

            Camera cam = ui_camera.GetComponent<Camera>();
            // Assigning to a Vector2 drops the z component, leaving an x/y point for
            // Physics2D.OverlapPoint.
            Vector2 worldPos = cam.ScreenToWorldPoint(Input.mousePosition);
            Collider2D col = Physics2D.OverlapPoint(worldPos);

            if (col)
            {
                // For a 2D hit, only the obj2d argument is set. The base Gimmic records the
                // object's name and takes no further action for it.
                Gimmic(null, col.transform);
            }
            else if (Physics.Raycast(ray, out hit, float.PositiveInfinity))
            {
                // An infinite distance means the nearest 3D collider along the ray is hit, however
                // far away it is.
                Gimmic(hit.transform);
            }
        }

        if (stage_num != -1)
        {
            StageUpdate();
        }
    }

    /// <summary>
    /// Empty per-frame hook. Update calls it only in stage scenes.
    /// </summary>
    protected virtual void StageUpdate()
    {

    }

    /// <summary>
    /// Returns at once while gimmic_limiter is set. For a 3D hit, it opens every close-up whose
    /// object name equals the hit name, then lets CommonGimmic act on the same name, then starts
    /// the short tap lock.
    /// </summary>
    protected virtual void Gimmic(Transform obj3d = null, Transform obj2d = null)
    {
        string name3d = string.Empty;
        string name2d = string.Empty;

        if (gimmic_limiter == true)
        {
            return;
        }

        if (obj3d != null)
        {
            name3d = obj3d.name;

            // The loop does not break after a match. Every entry in up_screen.objects with this
            // name plays the sound and calls UpscreenShow.
            for (int i = 0; i < up_screen.objects.Count; i++)
            {
                if (up_screen.objects[i].transform.name == name3d)
                {
                    AudioController.Play("upscreen");
                    UpscreenShow(name3d);
                }
            }

            // This runs whether or not a close-up was opened above, so a single tap can both open
            // a view and trigger a named action.
            CommonGimmic(name3d);

            // The lock starts after the dispatch, so further taps in the next 0.05 s are dropped.
            StartCoroutine(GimmicLimiter());
        }

        if (obj2d != null)
        {
            name2d = obj2d.name;
        }

    }

    /// <summary>
    /// Maps a hit object's name to an action. Names not listed here reach the default case and do
    /// nothing.
    /// </summary>
    public void CommonGimmic(string obj_name)
    {
        switch (obj_name)
        {
            // Move hotspots play the long move sound and fade to a fixed screen. For example,
            // "Sc01_Move" fades to screen 2 over 0.6 s.
            case "Sc01_Move":
                AudioController.Play("btn_move_long");
                StartCoroutine(LocationFade(2, 0.6f));
                break;
            case "Sc03_Move":
                AudioController.Play("btn_move_long");
                StartCoroutine(LocationFade(4, 0.6f));
                break;
            case "Sc06_Move":
                AudioController.Play("btn_move_long");
                StartCoroutine(LocationFade(7, 0.6f));
                break;


            // Each "_Open" name calls its toggle with false, and each "_Close" name closes any
            // text first and then calls it with true. With false, element 0 of the pair is hidden
            // and element 1 is shown; with true, the reverse happens.
            case "Sc00_Post_Open":
                Sc00_Post_Open(false);
                break;
            case "Sc00_Post_Close":
                TextClose();
                Sc00_Post_Open(true);
                break;
            case "Sc00_Drawer_Open":
                Sc00_Drawer_Open(false);
                break;
            case "Sc00_Drawer_Close":
                TextClose();
                Sc00_Drawer_Open(true);
                break;
            case "Sc00_Handle_Open":
                Sc00_Fauset_Open(false);
                break;
            case "Sc00_Handle_Close":
                TextClose();
                Sc00_Fauset_Open(true);
                break;
            case "Sc04_Drawer_Open":
                Sc04_Drawer_Open(false);
                break;
            case "Sc04_Drawer_Close":
                TextClose();
                Sc04_Drawer_Open(true);
                break;
            case "Sc07_Box_Open":
                Sc07_Box_Open(false);
                break;
            case "Sc07_Box_Close":
                TextClose();
                Sc07_Box_Open(true);
                break;
            case "Sc08_Bag_Open":
                Sc08_Bag_Open(false);
                break;
            case "Sc08_Bag_Close":
                TextClose();
                Sc08_Bag_Open(true);
                break;
            case "Sc08_Drawer_Open_01":
                Sc08_Drawer_Open_01(false);
                break;
            case "Sc08_Drawer_Close_01":
                TextClose();
                Sc08_Drawer_Open_01(true);
                break;
            case "Sc08_Drawer_Open_02":
                Sc08_Drawer_Open_02(false);
                break;
            case "Sc08_Drawer_Close_02":
                TextClose();
                Sc08_Drawer_Open_02(true);
                break;


            case "Sc03_Kangaru":
                UpscreenShow("TextUp");
                TextShow("Character", 0);
                break;
            case "Sc04_Zou":
                UpscreenShow("TextUp");
                TextShow("Character", 2);
                break;
            case "Sc04_Mom":
                // The mother's dialog is available only in stage 8. In any other stage this tap
                // does nothing.
                if (stage_num == 8)
                {
                    UpscreenShow("TextUp");
                    TextShow("Character", 4);
                }
                break;
            case "Sc07_Bear":
                if (stage_num == 8)
                {
                    UpscreenShow("TextUp");
                    TextShow("Character", 6);
                    // All bear face objects are hidden and index 4 is shown, so the bear face
                    // array must hold at least five elements.
                    for (int i = 0; i < screen.sc07_bear_face.Length; i++)
                    {
                        screen.sc07_bear_face[i].SetActive(false);
                    }
                    screen.sc07_bear_face[4].SetActive(true);
                }
                break;
            case "Sc08_Tonakai_02":
                // Unlike the other characters, this starts the text without opening the "TextUp"
                // close-up.
                TextShow("Character", 8);
                break;
            case "Sc09_Octopus_02":
                UpscreenShow("TextUp");
                TextShow("Character", 10);
                break;


            case "Sc06_Fauset_Handle":
                TextShow("Common_02", 4);
                break;
            case "Sc08_Cabinet":
                // Tapping the cabinet only closes any text that is showing.
                TextClose();
                break;
            case "Sc08_Box":
                TextShow("Common_02", 2);
                break;
                default:
                break;
        }
    }

    /// <summary>
    /// Sets gimmic_limiter for 0.05 s. Overlapping runs each clear it when they finish.
    /// </summary>
    IEnumerator GimmicLimiter()
    {
        gimmic_limiter = true;

        yield return new WaitForSeconds(0.05f);

        gimmic_limiter = false;

    }

    /// <summary>
    /// Given "left", "right" or "center", it looks up the target from the current screen. Fade
    /// moves return early because LocationFade updates the labels, buttons and LocationEvent after
    /// the fade. Instant moves break out and fall through to the updates at the end. Any other
    /// string is parsed as a screen number.
    /// </summary>
    public void LocationMove(string move)
    {
        int now = screen.now_screen;

        switch (move)
        {
            case "left":
                switch (now)
                {
                    // For example, "left" on screen 3 fades to screen 1. A direction not listed
                    // for the current screen does not move, but the labels still refresh and
                    // LocationEvent fires for the same screen.
                    case 3: AudioController.Play("btn_move_long"); StartCoroutine(LocationFade(1, 0.6f)); return;
                    case 4: AudioController.Play("btn_move_long"); StartCoroutine(LocationFade(3, 0.6f)); return;
                    // Screens 8 and 9 are linked by an instant ScreenMove with the short move
                    // sound instead of a fade.
                    case 9: AudioController.Play("btn_move"); screen.ScreenMove(8); break;
                }
                break;
            case "right":
                switch (now)
                {
                    case 1: AudioController.Play("btn_move_long"); StartCoroutine(LocationFade(3, 0.6f)); return;
                    case 8: AudioController.Play("btn_move"); screen.ScreenMove(9); break;
                }
                break;
            case "center":
                switch (now)
                {
                    case 2: AudioController.Play("btn_move_long"); StartCoroutine(LocationFade(1, 0.6f)); return;
                    case 5: AudioController.Play("btn_move_long"); StartCoroutine(LocationFade(6, 0.6f)); return;
                    case 6: AudioController.Play("btn_move_long"); StartCoroutine(LocationFade(5, 0.6f)); return;
                    case 7: AudioController.Play("btn_move_long"); StartCoroutine(LocationFade(6, 0.6f)); return;
                }
                break;
            default:
                // A string that is not a number makes int.Parse throw a FormatException.
                screen.ScreenMove(int.Parse(move));
                break;
        }

        // The screen number is read again so that LocationEvent receives the screen after the
        // move.
        now = screen.now_screen;
        ui.tool.ChangeLocationLabel(screen.GetLocationName());
        ui.tool.ChangeBtnMove(screen.now_screen);
        LocationEvent(now);

    }

    /// <summary>
    /// Hides both toolbars, fades in, and moves the screen while it is covered. It then waits time
    /// − 0.1 s, fades out, restores the toolbars and labels, and fires LocationEvent. With time
    /// 0.6, the fades take 0.6 s each with a 0.5 s pause between them.
    /// </summary>
    public IEnumerator LocationFade(int move, float time = 0.6f)
    {
        ui.tool.top.obj.SetActive(false);
        ui.tool.bottom.obj.SetActive(false);
        yield return StartCoroutine(ui.top_fade.FadeIn(time));
        screen.ScreenMove(move);

        // Captured right after ScreenMove, so LocationEvent gets the destination screen.
        int now_location = screen.now_screen;
        yield return new WaitForSeconds(time - 0.1f);
        yield return StartCoroutine(ui.top_fade.FadeOut(time));
        ui.tool.top.obj.SetActive(true);
        ui.tool.bottom.obj.SetActive(true);
        ui.tool.ChangeLocationLabel(screen.GetLocationName());
        ui.tool.ChangeBtnMove(screen.now_screen);
        LocationEvent(now_location);
    }

    /// <summary>
    /// Empty hook, called after each move with the screen now shown.
    /// </summary>
    public virtual void LocationEvent(int screen_num)
    {
    }

    /// <summary>
    /// Stops the music with a 1 s fade and closes the close-up. It then blocks both screens, hides
    /// the bottom bar and all banners, sends and saves the result, and waits for the clear display.
    /// </summary>
    public IEnumerator StageClear()
    {
        AudioController.StopMusic(1f);
        UpscreenClose();
        ScreenActive(false);
        ui.tool.bottom.obj.SetActive(false);
        // The upper banner is left alone when the stored "use_terminal" value is "ios_tablet". The
        // same check appears in EventMode and AdsBanner.
        if (PlayerPrefs.GetString("use_terminal", string.Empty) != "ios_tablet")
        {
            AdManager.Instance.BannerHide(new[] { "上段バナー" });
        }
        AdManager.Instance.BannerHide(new[] { "下段バナー" });
        AdManager.Instance.BannerHide(new[] { "下段バナーUP" });

        // This is not awaited, so the send runs alongside StageSave and ClearShow.
        StartCoroutine(ui.clear.ServerSend());
        ui.clear.StageSave();

        // Cleared here so that the menus and joint screen shown after the clear can show ads.
        ads_limiter = false;
        yield return StartCoroutine(ui.clear.ClearShow());
    }

    // 演出表示関係
    public void UpscreenShow(string upscreen_name, string situation = "upscreen")
    {
        // Opens a close-up. It blocks the main screen, sets the toolbar to action mode with only
        // the back button, shows the named view and plays the situation's sound. Unless
        // ads_limiter is set, it swaps the lower banner for its close-up variant, and it hides the
        // location frame.
        if (screen != null)
        {
            screen.blocker.SetActive(true);
        }
        ui.tool.ChangeBtnMode("action");
        ui.tool.ChangeBtnAction("back");
        up_screen.Show(upscreen_name);
        UpscreenSituation(situation);
        if (ads_limiter == false)
        {
            AdsUpBanner(true);
        }
        if (ui.tool.top.location_frame != null)
        {
            ui.tool.top.location_frame.SetActive(false);
        }
    }

    /// <summary>
    /// When no close-up is open (now_up is empty), it does a full UpscreenShow. Otherwise it only
    /// swaps the view and leaves the toolbar, blocker and banners unchanged.
    /// </summary>
    public void UpscreenChange(string upscreen_name, string situation = "upscreen")
    {
        if (up_screen.now_up == string.Empty)
        {
            UpscreenShow(upscreen_name, situation);
        }
        else
        {
            up_screen.Change(upscreen_name);
        }
    }

    public void UpscreenBack()
    {
        // With no previous view recorded, going back closes the close-up entirely.
        if (up_screen.prev_up == string.Empty)
        {
            UpscreenClose();
        }
        else
        {
            up_screen.Back();
        }
    }

    /// <summary>
    /// Reverses UpscreenShow. It also closes any dialog text and puts the lower banner back.
    /// </summary>
    public void UpscreenClose()
    {
        if (screen != null)
        {
            screen.blocker.SetActive(false);
        }
        ui.tool.ChangeBtnAction("all");
        ui.tool.ChangeBtnMode("move");
        up_screen.Close();
        TextClose();
        if (ads_limiter == false)
        {
            AdsUpBanner(false);
        }
        if (ui.tool.top.location_frame != null)
        {
            ui.tool.top.location_frame.SetActive(true);
        }
    }

    private void UpscreenSituation(string situation)
    {
        // Only "upscreen" plays a sound. "item", "soundoff" and any other value open the view
        // silently.
        switch (situation)
        {
            case "upscreen":
                AudioController.Play("upscreen");
                break;
            case "item":

                break;
            case "soundoff":
                break;
        }
    }

    public void TextShow(string text_name, int text_num = -1)
    {
        if (text_num == -1)
        {
            text_pointer = 0;
        }
        else
        {
            text_pointer = text_num;
        }
        // The text frames and tap action are set up before the event lookup. If no event matches
        // text_name, the frames stay visible and no text starts.
        ui.tool.bottom.text_frame.SetActive(true);
        ui.tool.bottom.chara_frame.SetActive(true);
        ui.tool.ChangeBtnAction("tap");
        if (up_screen != null)
        {
            up_screen.blocker.SetActive(true);
        }
        for (int i = 0; i < stage_text.Count; i++)
        {
            if (stage_text[i].event_name == text_name)
            {
                StartCoroutine(TextRun(stage_text[i], text_pointer, "scroll"));
                break;
            }
        }
    }

    /// <summary>
    /// Uses the event that TextRun stored in ui.text.now_event. A tap on a finished line advances
    /// to the next line with scrolling. A tap while a line is still scrolling shows that same line
    /// in full at once.
    /// </summary>
    public void TextChange()
    {
        var now_event = ui.text.now_event;
        if (ui.text.text_completed == true)
        {
            text_pointer++;
            StartCoroutine(TextRun(now_event, text_pointer, "scroll"));
        }
        else if (ui.text.text_completed == false)
        {
            StartCoroutine(TextRun(now_event, text_pointer, "skip"));
        }
    }

    /// <summary>
    /// Resets the dialog state and hides every character. The blockers and toolbar mode are left
    /// unchanged.
    /// </summary>
    public void TextClose()
    {
        text_pointer = 0;
        ui.tool.bottom.text_frame.SetActive(false);
        ui.tool.bottom.chara_frame.SetActive(false);
        ui.text.now_event = null;
        ui.chara.CharacterHide("all");
    }

    /// <summary>
    /// The current line's text_gimmic tag picks an action for a tap. Once the line is complete, the
    /// tag is cleared so that no action runs. "faceN" and "armN" map to index N − 1; for example,
    /// "face3" calls FaceChange(2).
    /// </summary>
    public virtual void TapBtnAction()
    {
        if (ui.text.text_completed == true)
        {
            ui.text.text_gimmic = string.Empty;
        }

        switch (ui.text.text_gimmic)
        {
            case "text_only":
                UpscreenChange("TextUp");
                break;
            case "item_block":
                item.ItemBtnActive(false);
                break;
            case "face1": FaceChange(0); break;
            case "face2": FaceChange(1); break;
            case "face3": FaceChange(2); break;
            case "face4": FaceChange(3); break;
            case "face5": FaceChange(4); break;
            case "arm1": ArmChange(0); break;
            case "arm2": ArmChange(1); break;
            case "arm3": ArmChange(2); break;
            case "arm4": ArmChange(3); break;
            case "arm5": ArmChange(4); break;
        }
    }

    /// <summary>
    /// When the text is finished, it closes the "TextUp" close-up or just the text. Each
    /// open/closed pair whose element 0 is active is switched to element 1 without sound. All faces
    /// and arms then return to their defaults.
    /// </summary>
    public virtual void BackBtnAction()
    {
        if (ui.text.text_completed == true)
        {
            CommonText(up_screen.now_up);
        }
        if (up_screen.sc00_post_open[0].activeSelf == true)
        {
            Sc00_Post_Open(false, false);
        }
        if (up_screen.sc00_drawer_open[0].activeSelf == true)
        {
            Sc00_Drawer_Open(false, false);
        }
        if (up_screen.sc00_fauset_open[0].activeSelf == true)
        {
            Sc00_Fauset_Open(false, false);
        }
        if (up_screen.sc02_door_open[0].activeSelf == true)
        {
            Sc02_Door_Open(false, false);
        }
        if (up_screen.sc04_drawer_open[0].activeSelf == true)
        {
            Sc04_Drawer_Open(false, false);
        }
        if (up_screen.sc08_bag_open[0].activeSelf == true)
        {
            Sc08_Bag_Open(false, false);
        }
        if (up_screen.sc08_drawer_open[0].activeSelf == true)
        {
            Sc08_Drawer_Open_01(false, false);
        }
        // The second Sc08 drawer uses elements 2 and 3 of the same array as the first drawer.
        if (up_screen.sc08_drawer_open[2].activeSelf == true)
        {
            Sc08_Drawer_Open_02(false, false);
        }
        FaceArmReset();
    }

    public void CommonText(string obj_name)
    {
        // For "TextUp" the whole close-up is closed, which also closes the text. For any other
        // view, only the text is closed.
        switch (obj_name)
        {
            case "TextUp":
                UpscreenClose();
                break;
            default:
                TextClose();
                break;
        }
    }

    /// <summary>
    /// Shows line text_num of an event. It sets the speaker and their slot, the text color, the
    /// face and the pivot, then scrolls the line or shows it at once. On the last line it unblocks
    /// the close-up and leaves only the back button.
    /// </summary>
    IEnumerator TextRun(TextEvent text_event, int text_num, string mode)
    {
        var label = ui.text.text_labels;
        var chara = text_event.parameters[text_num].character;
        var pos = text_event.parameters[text_num].text_position;
        var situ = text_event.parameters[text_num].situation;
        var text_color = text_event.parameters[text_num].text_color;
        // A line is treated as the last when the next entry's character is SelectCharacter.End.
        // Each event's list must therefore end with an End entry after its last real line, or this
        // index runs past the list.
        bool endmode = text_event.parameters[text_num + 1].character == SelectCharacter.End;

        var select_color = ui.chara.GetCharacterColor(chara);

        TextCharacter(chara, situ);
        ui.text.now_event = text_event;

        label.color = text_color;
        // The character's color overrides the line's own text_color unless GetCharacterColor
        // returns white.
        if (select_color != Color.white)
        {
            label.color = select_color;
        }

        if (text_event.parameters[text_num].face != null)
        {
            ui.chara.CharacterFace(chara, text_event.parameters[text_num].face);
        }

        if (endmode == true)
        {
            // The item buttons are enabled only on the last line and disabled while more lines
            // follow.
            item.ItemBtnActive(true);
        }
        else
        {
            item.ItemBtnActive(false);
        }

        // Values 0, 1 and 2 align the text top-left, top or top-right. Any other value keeps the
        // previous pivot.
        switch (pos)
        {
            case 0:
                label.GetComponent<UIWidget>().pivot = UIWidget.Pivot.TopLeft;
                break;
            case 1:
                label.GetComponent<UIWidget>().pivot = UIWidget.Pivot.Top;
                break;
            case 2:
                label.GetComponent<UIWidget>().pivot = UIWidget.Pivot.TopRight;
                break;
        }

        if (mode == "scroll")
        {
            // Scroll mode waits for the whole line to finish scrolling. The end-of-event
            // unblocking below therefore happens only after the scroll completes.
            yield return StartCoroutine(ui.text.TextScrollShow(label, text_event, text_num));
        }
        else if (mode == "skip")
        {
            ui.text.TextSkipShow(label, text_event, text_num);
        }

        if (endmode == true)
        {
            if (up_screen != null)
            {
                up_screen.blocker.SetActive(false);
            }
            ui.tool.ChangeBtnAction("back");
        }
    }

    /// <summary>
    /// Writes the speaker's name into the name label, and FaceChange and ArmChange later read that
    /// label. It then places the character according to the situation.
    /// </summary>
    private void TextCharacter(SelectCharacter select_chara, SelectSituation select_situ)
    {
        string character_name = ui.chara.CharacterName(select_chara);

        if (ui.chara.name_labels != null)
        {
            ui.chara.name_labels.text = character_name;
        }

        // Single_* and TextOnly hide every character first. Multi_* hides only its own slot, so
        // characters in the other slots stay visible. None hides nothing.
        switch (select_situ)
        {
            case SelectSituation.None:
                ui.chara.CharacterShow(select_chara, "None");
                break;
            case SelectSituation.Single_Left:
                ui.chara.CharacterHide("all");
                ui.chara.CharacterShow(select_chara, "Left");
                break;
            case SelectSituation.Single_Right:
                ui.chara.CharacterHide("all");
                ui.chara.CharacterShow(select_chara, "Right");
                break;
            case SelectSituation.Single_Center:
                ui.chara.CharacterHide("all");
                ui.chara.CharacterShow(select_chara, "Center");
                break;
            case SelectSituation.Multi_Left:
                ui.chara.CharacterHide("left");
                ui.chara.CharacterShow(select_chara, "Left");
                break;
            case SelectSituation.Multi_Right:
                ui.chara.CharacterHide("right");
                ui.chara.CharacterShow(select_chara, "Right");
                break;
            case SelectSituation.Multi_Center:
                ui.chara.CharacterHide("center");
                ui.chara.CharacterShow(select_chara, "Center");
                break;
            case SelectSituation.TextOnly:
                ui.chara.CharacterHide("all");
                ui.chara.CharacterShow(select_chara, "TextOnly");
                break;
        }
    }

    // アイテム関連
    public void ItemGet(string item_name, bool use = true)
    {
        // The item-get sound plays only when use is true. use is also passed through to
        // ItemEnable.
        if (use == true)
        {
            AudioController.Play("item_get");
        }
        item.ItemEnable(item_name, use);
    }

    /// <summary>
    /// Updates the item state. If the new state contains "_up", it opens a silent close-up named
    /// after the item's sprite and shows that item's description directly in the text label,
    /// without scrolling.
    /// </summary>
    public void ItemSelect(int item_num)
    {
        item.ChangeItemState(item_num, string.Empty);
        AudioController.Play("btn_item");
        if (item.item_state.Contains("_up"))
        {
            var item_object = item.item_sprite[item_num].GetAtlasSprite().name;
            // If an item view is already open, the code goes back one view before showing the new
            // one. Otherwise it closes the close-up entirely first.
            if (up_screen.now_up.Contains("item") == true)
            {
                UpscreenBack();
                UpscreenShow(item_object, "soundoff");
            }
            else
            {
                UpscreenClose();
                UpscreenShow(item_object, "soundoff");
            }
            var label = ui.text.text_labels;
            var setting = item.item_setting.data;
            string item_text = string.Empty;
            // The first setting whose sprite_name equals the box state supplies the text. With no
            // match, the label ends up empty.
            for (int i = 0; i < setting.Count; i++)
            {
                if (setting[i].sprite_name == item.box_state[item_num])
                {
                    item_text = setting[i].text;
                    break;
                }
            }
            // Any running text scroll is stopped first, so it cannot overwrite the item text set
            // below.
            ui.text.StopScroll();
            up_screen.blocker.SetActive(false);
            label.color = Color.white;
            label.text = string.Empty;
            label.text = item_text;
            label.GetComponent<UIWidget>().pivot = UIWidget.Pivot.Left;
            ui.chara.name_labels.text = string.Empty;
            ui.tool.bottom.text_frame.SetActive(true);
            ui.tool.bottom.chara_frame.SetActive(true);
            ui.tool.ChangeBtnAction("back");
        }
    }

    public void ItemUse(string item_name)
    {
        // Forwards to the item manager.
        item.ItemDisable(item_name);
    }

    public void ItemAllUse(string item_name = "")
    {
        item.ItemAllDisable(item_name);
    }

    // シーン遷移
    public IEnumerator SceneMove(string scene_name, IEnumerator fade = null)
    {
        // Locks all buttons and hides both rectangle ads, then runs the optional fade coroutine to
        // completion before loading. Nothing in this method releases the button lock.
        btn.AllBtnLimiter(true);
        if (AdManager.Instance != null)
        {
            AdManager.Instance.RectangleHide("レクタングル");
            AdManager.Instance.RectangleHide("上段レクタングル");
        }

        if (fade != null)
        {
            yield return StartCoroutine(fade);
        }
        // Any name containing "Stage" is loaded as given. Every other name goes through the
        // switch, where an unlisted name loads nothing.
        if (scene_name.Contains("Stage") == true)
        {
            SceneManager.LoadScene(scene_name);
        }
        else
        {
            switch (scene_name)
            {
                case "Title": SceneManager.LoadScene("Title"); break;
                case "Select": SceneManager.LoadScene("Select"); break;
                case "Next":
                    // "Next" from stage 8 goes to the Result scene. From any other stage it builds
                    // the name of the following stage.
                    if (stage_num == 8)
                    {
                        SceneManager.LoadScene("Result");
                    }
                    else
                    {
                        Next_Retry("next");
                    }
                    break;
                case "Retry":
                    Next_Retry("retry");
                    break;
                case "Result": SceneManager.LoadScene("Result"); break;
                case "Ending": SceneManager.LoadScene("Ending"); break;
                case "Start": SceneManager.LoadScene("Opening"); break;
                case "Stage01": SceneManager.LoadScene("Stage01"); break;
            }
        }
    }

    /// <summary>
    /// Builds a two-digit stage name from the last two digits of the number. For example, "next"
    /// from stage 9 gives 10, with first = 1 and second = 0, which loads "Stage10". "retry" in
    /// stage 7 loads "Stage07".
    /// </summary>
    private void Next_Retry(string mode)
    {
        int first = 0;
        int second = 0;
        if (mode == "next")
        {
            first = ((stage_num + 1) / 10) % 10;
            second = (stage_num + 1) % 10;
        }
        else if (mode == "retry")
        {
            first = (stage_num / 10) % 10;
            second = (stage_num) % 10;
        }
        SceneManager.LoadScene("Stage" + first + string.Empty + second);
    }

    private void OnApplicationPause(bool Pause)
    {
        if (AdUtility.IsAd == true)
        {
            if (Pause == false)
            {
                // On resume, audio is unpaused in any scene, as pausing stops it in any scene, and
                // an interstitial is shown only in a stage scene. Nothing here runs unless
                // AdUtility.IsAd is true.
                if (AudioController.Instance != null)
                {
                    AudioController.UnpauseAll(0f);
                }
                // stage_num > 0 also leaves out a scene named "Stage00". ads_limiter being true
                // suppresses the interstitial as well.
                if (stage_num > 0)
                {
                    if (ads_limiter == false)
                    {
                        AdInterstitial.Instance.InterstitialShow();
                    }
                }
            }
            else
            {
                if (AudioController.Instance != null)
                {
                    AudioController.PauseAll(0f);
                }
            }
        }
    }

    /// <summary>
    /// Swaps the banners for the rectangle ad, unless ads_limiter is set, then blocks both screens
    /// and opens the menu.
    /// </summary>
    public void MenuShow()
    {
        if (ads_limiter == false)
        {
            AdsBanner(false);
            AdsRectangle(true);
        }
        screen.blocker.SetActive(true);
        up_screen.blocker.SetActive(true);
        ui.menu.MenuChange(true);
    }

    public void MenuClose()
    {
        if (ads_limiter == false)
        {
            AdsBanner(true);
            AdsRectangle(false);
        }
        up_screen.blocker.SetActive(false);
        // The main screen stays blocked while a close-up is open, because UpscreenShow blocked it.
        // The same check appears in HintMenuClose.
        if (up_screen.now_up == string.Empty)
        {
            screen.blocker.SetActive(false);
        }
        ui.menu.MenuChange(false);
    }

    public IEnumerator ShowJoint()
    {
        // With the default clear_mode of 0, the code waits for ClearHide_A before showing the
        // joint panel. Any other value shows the panel at once.
        if (PlayerPrefs.GetInt("clear_mode", 0) == 0)
        {
            yield return StartCoroutine(ui.clear.ClearHide_A());
        }
        btn.system_limiter = false;
        ui.joint.obj.SetActive(true);
        if (ads_limiter == false)
        {
            AdsBanner(false);
            AdsRectangle(true);
        }
    }

    public void HintMenuShow()
    {
        if (ads_limiter == false)
        {
            AdsBanner(false);
            AdsHint(true);
        }
        screen.blocker.SetActive(true);
        up_screen.blocker.SetActive(true);
        ui.hint.obj.SetActive(true);
        // OnceMolding[0] makes the hint label molding start only on the first opening while that
        // flag stays true.
        if (ui.hint.OnceMolding[0] == false)
        {
            ui.hint.OnceMolding[0] = true;
            StartCoroutine(ui.hint.HintLabelMolding());
        }
        // ScreenActive(false) turns both blockers on, leaving the hint panel as the only place
        // that takes input.
        ScreenActive(false);
    }

    public void HintMenuClose()
    {
        if (ads_limiter == false)
        {
            AdsBanner(true);
            AdsHint(false);
        }
        up_screen.blocker.SetActive(false);
        if (up_screen.now_up == string.Empty)
        {
            screen.blocker.SetActive(false);
        }
        ui.hint.obj.SetActive(false);
    }

    public void HintTabChange(int tab_num)
    {
        ui.hint.TabChange(tab_num);
    }

    public void ScreenActive(bool enable)
    {
        // enable true lifts both blockers, and false sets both.
        screen.blocker.SetActive(!enable);
        up_screen.blocker.SetActive(!enable);
    }

    /// <summary>
    /// enabled hides the banners and both toolbars and blocks both screens. Disabling restores
    /// them, but shows only the plain lower banner, not its close-up variant.
    /// </summary>
    public void EventMode(bool enabled)
    {
        if (ads_limiter == false)
        {
            if (enabled == true)
            {
                if (PlayerPrefs.GetString("use_terminal", string.Empty) != "ios_tablet")
                {
                    AdManager.Instance.BannerHide(new[] { "上段バナー" });
                }
                AdManager.Instance.BannerHide(new[] { "下段バナー" });
                AdManager.Instance.BannerHide(new[] { "下段バナーUP" });
            }
            else
            {
                if (PlayerPrefs.GetString("use_terminal", string.Empty) != "ios_tablet")
                {
                    AdManager.Instance.BannerShow(new[] { "上段バナー" });
                }
                AdManager.Instance.BannerShow(new[] { "下段バナー" });
            }
        }
        ui.tool.top.obj.SetActive(!enabled);
        ui.tool.bottom.obj.SetActive(!enabled);
        ScreenActive(!enabled);
    }

    /// <summary>
    /// Hiding also hides the close-up variant of the lower banner. Showing brings back only the
    /// plain lower banner.
    /// </summary>
    public void AdsBanner(bool show)
    {
        if (show == true)
        {
            if (PlayerPrefs.GetString("use_terminal", string.Empty) != "ios_tablet")
            {
                AdManager.Instance.BannerShow(new[] { "上段バナー" });
            }
            AdManager.Instance.BannerShow(new[] { "下段バナー" });
        }
        else
        {
            if (PlayerPrefs.GetString("use_terminal", string.Empty) != "ios_tablet")
            {
                AdManager.Instance.BannerHide(new[] { "上段バナー" });
            }
            AdManager.Instance.BannerHide(new[] { "下段バナー" });
            AdManager.Instance.BannerHide(new[] { "下段バナーUP" });
        }
    }

    public void AdsUpBanner(bool show)
    {
        // Exactly one of the two lower-banner variants ends up shown: the close-up variant while a
        // close-up is open, and the plain one otherwise.
        if (show == true)
        {
            AdManager.Instance.BannerHide(new[] { "下段バナー" });
            AdManager.Instance.BannerShow(new[] { "下段バナーUP" });
        }
        else
        {
            AdManager.Instance.BannerHide(new[] { "下段バナーUP" });
            AdManager.Instance.BannerShow(new[] { "下段バナー" });
        }
    }

    public void AdsRectangle(bool show)
    {
        if (show == true)
        {
            // Shows or hides the rectangle ad used by the menu and joint screens. AdsHint handles
            // the separate upper rectangle used by the hint menu.
            AdManager.Instance.RectanShow("レクタングル");
        }
        else
        {
            AdManager.Instance.RectangleHide("レクタングル");
        }
    }

    public void AdsHint(bool show)
    {
        if (show == true)
        {
            AdManager.Instance.RectanShow("上段レクタングル");
        }
        else
        {
            AdManager.Instance.RectangleHide("上段レクタングル");
        }
    }

    // 待合室
    public void Sc00_Post_Open(bool open, bool sound = true)
    {
        // All the pair toggles below share the same pattern. open activates element 0 and
        // deactivates element 1. sound false, used by BackBtnAction, switches the pair without
        // playing the sound.
        if (sound == true)
        {
            AudioController.Play("open_01");
        }
        up_screen.sc00_post_open[0].SetActive(open);
        up_screen.sc00_post_open[1].SetActive(!open);
    }

    public void Sc00_Drawer_Open(bool open, bool sound = true)
    {
        if (sound == true)
        {
            AudioController.Play("drawer_01");
        }
        up_screen.sc00_drawer_open[0].SetActive(open);
        up_screen.sc00_drawer_open[1].SetActive(!open);
    }

    public void Sc00_Fauset_Open(bool open, bool sound = true)
    {
        if (sound == true)
        {
            AudioController.Play("faucet_01");
        }
        // The water loop starts or stops with open regardless of sound, so a silent reset from
        // BackBtnAction still stops the water.
        if (open == true)
        {
            AudioController.Play("water_01");
        }
        else
        {
            AudioController.Stop("water_01");
        }
        up_screen.sc00_fauset_open[0].SetActive(open);
        up_screen.sc00_fauset_open[1].SetActive(!open);
    }

    public void Sc02_Door_Open(bool open, bool sound = true)
    {
        // This toggle plays no sound, whatever the sound argument is.
        up_screen.sc02_door_open[0].SetActive(open);
        up_screen.sc02_door_open[1].SetActive(!open);
    }

    public void Sc04_Drawer_Open(bool open, bool sound = true)
    {
        if (sound == true)
        {
            AudioController.Play("drawer_01");
        }
        up_screen.sc04_drawer_open[0].SetActive(open);
        up_screen.sc04_drawer_open[1].SetActive(!open);
    }

    public void Sc07_Box_Open(bool open, bool sound = true)
    {
        if (sound == true)
        {
            AudioController.Play("open_03");
        }
        up_screen.sc07_box_open[0].SetActive(open);
        up_screen.sc07_box_open[1].SetActive(!open);
    }

    public void Sc08_Bag_Open(bool open, bool sound = true)
    {
        if (sound == true)
        {
            AudioController.Play("open_03");
        }
        up_screen.sc08_bag_open[0].SetActive(open);
        up_screen.sc08_bag_open[1].SetActive(!open);
    }

    public void Sc08_Drawer_Open_01(bool open, bool sound = true)
    {
        if (sound == true)
        {
            AudioController.Play("drawer_02");
        }
        up_screen.sc08_drawer_open[0].SetActive(open);
        up_screen.sc08_drawer_open[1].SetActive(!open);
    }

    public void Sc08_Drawer_Open_02(bool open, bool sound = true)
    {
        if (sound == true)
        {
            AudioController.Play("drawer_02");
        }
        up_screen.sc08_drawer_open[2].SetActive(open);
        up_screen.sc08_drawer_open[3].SetActive(!open);
    }


    public virtual void FaceChange(int num)
    {
        // Picks the face array from the speaker name that TextCharacter wrote into the name label.
        // It hides every face and shows index num, but only when num < Length. For example, num 2
        // with a two-element array changes nothing. Listed names without an array, and unknown
        // names, do nothing.
        switch (ui.chara.name_labels.text)
        {
            case "ぞう太":
                if (screen.sc04_zou_face.Length >= num + 1)
                {
                    for (int i = 0; i < screen.sc04_zou_face.Length; i++)
                    {
                        screen.sc04_zou_face[i].SetActive(false);
                    }

                    screen.sc04_zou_face[num].SetActive(true);
                }
                break;
            case "ぞう太ママ":
                if (screen.sc04_mom_face.Length >= num + 1)
                {
                    for (int i = 0; i < screen.sc04_mom_face.Length; i++)
                    {
                        screen.sc04_mom_face[i].SetActive(false);
                    }

                    screen.sc04_mom_face[num].SetActive(true);
                }
                break;
            case "ハナ":
                if (screen.sc03_kangaru_face.Length >= num + 1)
                {
                    for (int i = 0; i < screen.sc03_kangaru_face.Length; i++)
                    {
                        screen.sc03_kangaru_face[i].SetActive(false);
                    }

                    screen.sc03_kangaru_face[num].SetActive(true);
                }
                break;
            case "うさみ":
                break;
            case "クマキチ":
                break;
            case "雪だるま":
                break;
            case "ましろ":
                if (screen.sc07_bear_face.Length >= num + 1)
                {
                    for (int i = 0; i < screen.sc07_bear_face.Length; i++)
                    {
                        screen.sc07_bear_face[i].SetActive(false);
                    }

                    screen.sc07_bear_face[num].SetActive(true);
                }
                break;
            case "コン":
                break;
            case "バタアシ":
                break;
            case "サンタ":
                if (screen.sc08_santa_face.Length >= num + 1)
                {
                    for (int i = 0; i < screen.sc08_santa_face.Length; i++)
                    {
                        screen.sc08_santa_face[i].SetActive(false);
                    }

                    screen.sc08_santa_face[num].SetActive(true);
                }
                break;
            case "トナカイ":
                break;
            case "タコ美":
                if (screen.sc08_octopus_face_02.Length >= num + 1)
                {
                    for (int i = 0; i < screen.sc08_octopus_face_02.Length; i++)
                    {
                        screen.sc08_octopus_face_02[i].SetActive(false);
                    }

                    screen.sc08_octopus_face_02[num].SetActive(true);
                }
                break;
            case "ルカ":
                if (screen.sc08_dolphin_face.Length >= num + 1)
                {
                    for (int i = 0; i < screen.sc08_dolphin_face.Length; i++)
                    {
                        screen.sc08_dolphin_face[i].SetActive(false);
                    }

                    screen.sc08_dolphin_face[num].SetActive(true);
                }
                break;
            case "ハムスケ":
                if (screen.sc04_hamu_face.Length >= num + 1)
                {
                    for (int i = 0; i < screen.sc04_hamu_face.Length; i++)
                    {
                        screen.sc04_hamu_face[i].SetActive(false);
                    }

                    screen.sc04_hamu_face[num].SetActive(true);
                }
                break;
                default:
                break;
        }
    }
    public virtual void ArmChange(int num)
    {
        // Works like FaceChange, but only three speaker names have arm arrays. Every other name
        // does nothing.
        switch (ui.chara.name_labels.text)
        {
            case "ぞう太":
                if (screen.sc04_zou_arm.Length >= num + 1)
                {
                    for (int i = 0; i < screen.sc04_zou_arm.Length; i++)
                    {
                        screen.sc04_zou_arm[i].SetActive(false);
                    }

                    screen.sc04_zou_arm[num].SetActive(true);
                }
                break;
            case "サンタ":
                if (screen.sc08_santa_arm.Length >= num + 1)
                {
                    for (int i = 0; i < screen.sc08_santa_arm.Length; i++)
                    {
                        screen.sc08_santa_arm[i].SetActive(false);
                    }

                    screen.sc08_santa_arm[num].SetActive(true);
                }
                break;
            case "ハムスケ":
                if (screen.sc04_hamu_arm.Length >= num + 1)
                {
                    for (int i = 0; i < screen.sc04_hamu_arm.Length; i++)
                    {
                        screen.sc04_hamu_arm[i].SetActive(false);
                    }

                    screen.sc04_hamu_arm[num].SetActive(true);
                }
                break;
                default:
                break;
        }
    }

    /// <summary>
    /// Returns every face and arm array to its default pose: element 0, except the bear, which
    /// returns to element 2. Each array must be non-empty, and the bear array must have at least
    /// three elements, or indexing throws.
    /// </summary>
    public virtual void FaceArmReset()
    {
        for (int i = 0; i < screen.sc04_zou_face.Length; i++)
            {
                screen.sc04_zou_face[i].SetActive(false);
            }
            screen.sc04_zou_face[0].SetActive(true);
        
            for (int i = 0; i < screen.sc04_mom_face.Length; i++)
            {
                screen.sc04_mom_face[i].SetActive(false);
            }
            screen.sc04_mom_face[0].SetActive(true);
        
            for (int i = 0; i < screen.sc03_kangaru_face.Length; i++)
            {
                screen.sc03_kangaru_face[i].SetActive(false);
            }
            screen.sc03_kangaru_face[0].SetActive(true);
        
             for (int i = 0; i < screen.sc07_bear_face.Length; i++)
             {
                 screen.sc07_bear_face[i].SetActive(false);
             }
             screen.sc07_bear_face[2].SetActive(true);
        
            for (int i = 0; i < screen.sc08_santa_face.Length; i++)
            {
                screen.sc08_santa_face[i].SetActive(false);
            }
            screen.sc08_santa_face[0].SetActive(true);
        
           for (int i = 0; i < screen.sc08_octopus_face_02.Length; i++)
           {
               screen.sc08_octopus_face_02[i].SetActive(false);
           }
           screen.sc08_octopus_face_02[0].SetActive(true);
        
           for (int i = 0; i < screen.sc08_dolphin_face.Length; i++)
           {
               screen.sc08_dolphin_face[i].SetActive(false);
           }
           screen.sc08_dolphin_face[0].SetActive(true);
        
           for (int i = 0; i < screen.sc04_hamu_face.Length; i++)
           {
               screen.sc04_hamu_face[i].SetActive(false);
           }
           screen.sc04_hamu_face[0].SetActive(true);
        
           for (int i = 0; i < screen.sc04_zou_arm.Length; i++)
           {
               screen.sc04_zou_arm[i].SetActive(false);
           }
           screen.sc04_zou_arm[0].SetActive(true);
        
           for (int i = 0; i < screen.sc08_santa_arm.Length; i++)
           {
               screen.sc08_santa_arm[i].SetActive(false);
           }
           screen.sc08_santa_arm[0].SetActive(true);
        
           for (int i = 0; i < screen.sc04_hamu_arm.Length; i++)
           {
               screen.sc04_hamu_arm[i].SetActive(false);
           }
           screen.sc04_hamu_arm[0].SetActive(true);
    }
}
