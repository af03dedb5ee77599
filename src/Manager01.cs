/*
 * Runs one puzzle stage. Gimmic receives a scene object and branches on its name, and TapBtnAction
 * branches on ui.text.text_gimmic. Most branches either show a message or call an item method that
 * consumes an item, plays a timed coroutine and grants or unlocks the next step. Progress is held
 * in the base class's item state, in the get_seed and momonga_flg flags, and in which colliders
 * are enabled, because many coroutines switch on the collider of the next object in the chain. The
 * code lock forwards presses to St01_Input. The last balloon runs ClearEvent, which sets clear_flg
 * to 1 so that the next back press starts NextEvent.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Manager01 : GameManager
{
    /// <summary>
    /// Cached in Awake from the tool bars' objects and faded separately from ui.top_fade, which
    /// Start and NextEvent use directly.
    /// </summary>
    private UI_Fade top_fade;
    private UI_Fade bottom_fade;

    public GameObject st01_lock;
    public GameObject st01_string;
    public GameObject st01_pouch_string;
    public GameObject st01_hole;
    public GameObject st01_use_seed;
    public GameObject st01_tree;
    public GameObject sc00_tree;
    public GameObject[] st01_balloon;
    public GameObject[] st01_balloon_dummy;
    public GameObject st01_momonga;
    public GameObject sc01_up_tree;
    public GameObject st01_nina;
    /// <summary>
    /// Element 0 and element 1 become the start and end of sc01_up_tree's TweenPosition in
    /// GetBalloon_02, so at least two entries are needed.
    /// </summary>
    public Vector3[] balloon_pos;
    /// <summary>
    /// Set to 1 only by GetSeed. The St01_Hole branch in Gimmic shows a message while it is 0 and
    /// calls UseScoop once it is 1.
    /// </summary>
    private int get_seed = 0;
    /// <summary>
    /// One-shot latch: the Sc00_Tree branch shows its event text only while this is 0 and sets it
    /// to 1 at once, so later taps on the tree do nothing.
    /// </summary>
    private int momonga_flg = 0;

    [Space(16)]
    [SerializeField]
    public GameObject st01_broom;
    public GameObject[] st01_scissors;
    public GameObject st01_key;
    public GameObject st01_scoop;
    public GameObject st01_letter;

    public GameObject st01_items_01;
    public GameObject st01_seed;
    public GameObject st01_leaf;

    [Space(16)]
    [SerializeField]
    public GameObject[] st01_open_pouch;
    public GameObject[] st01_open_letter;

    [Space(16)]
    [SerializeField]
    public St01_Input st01_input;
    public GameObject st01_input_obj;
    public GameObject[] st01_input_btns;
    /// <summary>
    /// The pending CheckInvoke coroutine. It is kept so that the next press can stop it before
    /// starting a new one.
    /// </summary>
    private IEnumerator invoke_check;

    [Space(16)]
    [SerializeField]
    public GameObject event_obj;
    public TweenAlpha main_panel;
    public GameObject[] event_main;
    public UI_Fade event_fade;
    public GameObject event_nina;
    public GameObject nina_base;
    public GameObject[] nina_face;
    public GameObject[] event_balloon;
    public GameObject[] event_break;
    public GameObject event_kamome_01;
    public GameObject event_kamome_02;
    public GameObject event_fukidashi;
    public GameObject[] event_cloud;

    protected override void Awake()
    {
        base.Awake();

        // Both bars start at Init(0) here. Start later activates their objects and fades them in.
        top_fade = ui.tool.top.obj.GetComponent<UI_Fade>();
        bottom_fade = ui.tool.bottom.obj.GetComponent<UI_Fade>();
        top_fade.Init(0);
        bottom_fade.Init(0);
    }

    protected override IEnumerator Start()
    {
        yield return StartCoroutine(base.Start());

        AudioController.PlayMusic("bgm01");

        // Awaited first, so the tool bars only appear after the screen fade ends. The top bar's
        // fade-in is not awaited, but it uses the same duration as the awaited bottom one, so
        // ScreenActive runs once both are done.
        yield return StartCoroutine(ui.top_fade.FadeOut(2,1));
        ui.tool.top.obj.SetActive(true);
        ui.tool.bottom.obj.SetActive(true);
        StartCoroutine(top_fade.FadeIn(1));
        yield return StartCoroutine(bottom_fade.FadeIn(1));

        ScreenActive(true);
        UpscreenShow("TextUp", "upscreen");
        TextShow("Intro", 0);
    }

    protected override void StageUpdate()
    {
        base.StageUpdate();
    }

    protected override void Gimmic(Transform obj3d = null, Transform obj2d = null)
    {
        base.Gimmic(obj3d, obj2d);

        string obj_name = string.Empty;
        string btn_obj_name = string.Empty;
        if (obj3d != null)
        {
            obj_name = obj3d.name;
            switch (obj_name)
            {
                case "St01_Letter_Open":
                    Letter_Open(false);
                    break;
                case "St01_Letter_Close":
                    TextClose();
                    Letter_Open(true);
                    break;
                case "St01_Pouch_Open":
                    Pouch_Open(false);
                    break;
                case "St01_Pouch_Close":
                    TextClose();
                    Pouch_Open(true);
                    break;
                case "St01_Broom":
                    GetBroom(); break;
                case "St01_Scissors":
                    GetScissors(); break;
                case "St01_Leaf":
                    UseBloom(); break;
                case "St01_Key":
                    GetKey(); break;
                case "St01_Lock":
                    UseKey(); break;
                case "St01_Scoop":
                    GetScoop(); break;
                case "St01_Letter":
                    GetLetter(); break;
                case "St01_LetterString":
                    // The letter string only checks that the scissors are held. Unlike
                    // UseScissors, it does not call ItemUse, so the scissors stay in the
                    // inventory.
                    if (item.item_state.Contains("item_scissors_01")) { StartCoroutine(RemoveString2()); }
                    else { TextShow("Stage", 4); }
                    break;
                case "St01_GetItems_01":
                    GetItems_01(); break;
                case "St01_PouchString":
                    UseScissors(); break;
                case "St01_Seed":
                    GetSeed(); break;
                case "St01_Hole":
                    // Before GetSeed the hole only shows a message. After it, UseScoop decides
                    // between digging with the scoop and another message.
                    if (get_seed == 0) { TextShow("Stage", 6); }
                    else { UseScoop(); }
                    break;
                case "St01_Use_Seed":
                    UseSeed(); break;
                case "Sc00_Tree":
                    if (momonga_flg == 0) { momonga_flg = 1; TextShow("Event_01", 0); }
                    break;
                // The three balloon branches work in a chain. Each coroutine enables the collider
                // of the next balloon in st01_balloon, and St01_Balloon_04 ends the stage through
                // ClearEvent.
                case "St01_Balloon_02":
                    StartCoroutine(GetBalloon_01()); break;
                case "St01_Balloon_03":
                    StartCoroutine(GetBalloon_02()); break;
                case "St01_Balloon_04":
                    StartCoroutine(ClearEvent()); break;
            }
        }
        if (obj2d != null)
        {
            btn_obj_name = obj2d.name;
            switch (btn_obj_name)
            {

            }
        }
    }

    public override void TapBtnAction()
    {
        base.TapBtnAction();
        // ui.text.text_gimmic is a key attached to the current text by the base class. Each case
        // opens an upper-screen view or starts an event coroutine when the text's button is
        // pressed.
        switch (ui.text.text_gimmic)
        {
            case "up_house":
                up_screen.blocker.SetActive(true);
                UpscreenChange("Sc00_House", "upscreen");
                break;
            case "up_pouch":
                UpscreenChange("item_pouch_01", "upscreen");
                break;
            case "up_ticket":
                UpscreenChange("item_ticket_01", "upscreen");
                break;
            case "intro_event":
                StartCoroutine(IntroEvent());
                break;
            case "momonga":
                StartCoroutine(FlyingMomonga());
                break;
        }
    }

    public override void BackBtnAction()
    {
        base.BackBtnAction();
        // intro_flg and clear_flg are inherited. The first back press only marks the intro as
        // seen. While clear_flg is 1, one press moves it to 2 and starts NextEvent, so the ending
        // cannot start twice.
        if (intro_flg == 0)
        {
            intro_flg = 1;
        }
        else if (clear_flg == 1)
        {
            clear_flg = 2;
            StartCoroutine(NextEvent());
        }

        // Element 0 of each pair is the open view. If it is still showing when going back, it is
        // closed without the open sound.
        if (st01_open_pouch[0].activeSelf)
        {
            Pouch_Open(false, false);
        }

        if (st01_open_letter[0].activeSelf)
        {
            Letter_Open(false, false);
        }
    }

    public override void LocationEvent(int screen_num)
    {
        base.LocationEvent(screen_num);

        switch (screen_num)
        {

        }
    }

    //アイテム取得(ブラシ)
    public void GetBroom()
    {
        // Every Get method follows the same order: hide the scene object, add the item, close the
        // current upper screen, show the item view, then show its text entry.
        st01_broom.SetActive(false);
        ItemGet("item_broom_01", true);
        UpscreenClose();
        UpscreenShow("item_broom_01", "item");
        TextShow("Item", 0);
    }

    //アイテム取得（はさみ）
    public void GetScissors()
    {
        // Both scissors objects are hidden together, so neither copy can be picked up again.
        st01_scissors[0].SetActive(false);
        st01_scissors[1].SetActive(false);
        ItemGet("item_scissors_01", true);
        UpscreenClose();
        UpscreenShow("Sc00_House", "soundoff");
        UpscreenShow("item_scissors_01", "item");
        TextShow("Item", 2);
    }

    //アイテム取得（カギ）
    public void GetKey()
    {
        st01_key.SetActive(false);
        ItemGet("item_key_01", true);
        UpscreenClose();
        UpscreenShow("item_key_01", "item");
        TextShow("Item", 4);
    }

    //アイテム取得(おたま)
    public void GetScoop()
    {
        st01_scoop.SetActive(false);
        ItemGet("item_scoop_01", true);
        UpscreenClose();
        UpscreenShow("Sc00_House", "soundoff");
        UpscreenShow("item_scoop_01", "item");
        TextShow("Item", 6);
    }

    //アイテム取得（お手紙）
    public void GetLetter()
    {
        st01_letter.SetActive(false);
        ItemGet("item_letter_01", true);
        UpscreenClose();
        UpscreenShow("item_letter_01", "item");
        TextShow("Item", 8);
    }

    public void GetLetter02()
    {
        // The plain letter is consumed and replaced by item_letter_02. GetLetter02a does the same
        // but shows a different Item text entry.
        ItemUse("item_letter_01");
        ItemGet("item_letter_02", true);
        UpscreenClose();
        UpscreenShow("item_letter_02", "item");
        TextShow("Item", 10);
    }
    public void GetLetter02a()
    {
        ItemUse("item_letter_01");
        ItemGet("item_letter_02", true);
        UpscreenClose();
        UpscreenShow("item_letter_02", "item");
        TextShow("Item", 16);
    }

    public void GetItems_01()
    {
        st01_items_01.SetActive(false);
        // item_letter_02 is traded for two items at once. Only the second ItemGet passes true.
        ItemUse("item_letter_02");
        ItemGet("item_pouch_01", false);
        ItemGet("item_ticket_01", true);
        UpscreenClose();
        UpscreenShow("St01_Gets_Item", "item");
        TextShow("ItemEvent_01", 0);
    }

    public void GetPouch02()
    {
        ItemUse("item_pouch_01");
        ItemGet("item_pouch_02", true);
        UpscreenClose();
        UpscreenShow("item_pouch_02", "item");
        TextShow("Item", 12);
    }

    public void GetSeed()
    {
        // Setting get_seed here changes what the St01_Hole branch in Gimmic does from then on.
        get_seed = 1;
        st01_seed.SetActive(false);
        // item_pouch_02 comes from GetPouch02 after the pouch string is cut, so the item chain is
        // pouch_01, then pouch_02, then seed_01.
        ItemUse("item_pouch_02");
        ItemGet("item_seed_01", true);
        UpscreenClose();
        UpscreenShow("item_seed_01", "item");
        TextShow("Item", 14);
    }

    public void UseBloom()
    {
        // Each Use method checks for the item, consumes it with ItemUse and then runs the matching
        // coroutine. Without the item it shows a fallback text.
        if (item.item_state.Contains("item_broom_01"))
        {
            ItemUse("item_broom_01");
            StartCoroutine(CleanLeaf());
        }
        else { TextShow("Stage", 2); }
    }

    public void UseKey()
    {
        if (item.item_state.Contains("item_key_01"))
        {
            ItemUse("item_key_01");
            StartCoroutine(OpenLockDrawer());
        }
        else { TextShow("Common_01", 4); }
    }

    public void UseScissors()
    {
        if (item.item_state.Contains("item_scissors_01"))
        {
            ItemUse("item_scissors_01");
            StartCoroutine(CutString());
        }
        else { TextShow("Stage", 4); }
    }

    public void UseScoop()
    {
        // If neither the scoop nor the seed is held, nothing happens at all. This branch is only
        // reached once get_seed is 1.
        if (item.item_state.Contains("item_scoop_01"))
        {
            ItemUse("item_scoop_01");
            StartCoroutine(OpenHole());
        }
        else if (item.item_state.Contains("item_seed_01")) { TextShow("Stage", 10); }
    }

    public void UseSeed()
    {
        // With no seed the tap is ignored silently. There is no fallback text.
        if (item.item_state.Contains("item_seed_01"))
        {
            ItemUse("item_seed_01");
            StartCoroutine(CloseHole());
        }
    }

    public void InputAction01(int num)
    {
        StartCoroutine(InputEvent01(num));
    }

    public void InputClear01()
    {
        // Releases the limiters InputEvent01 sets. It also disables every input button's collider,
        // so no press can reach St01_Input after the code is solved.
        btn.top_limiter = false;
        btn.bottom_limiter = false;       
        for(int i = 0; i < st01_input_btns.Length; i++)
        {
            st01_input_btns[i].GetComponent<Collider>().enabled = false;
        }
        StartCoroutine(OpenLockPost());
    }

    public void InputFaild01()
    {
        // Only releases the limiters. The entered values stay as they are.
        btn.top_limiter = false;
        btn.bottom_limiter = false;
    }

    /// <summary>
    /// Handles one code-lock press. All button colliders are disabled and the pressed button's
    /// sprite is hidden for 0.1 s as feedback. The value is changed immediately through
    /// ToggleInput, and the solution check is delayed through CheckInvoke.
    /// </summary>
    private IEnumerator InputEvent01(int num)
    {
        AudioController.Play("input_01");
        for (int i = 0; i < st01_input_btns.Length; i++)
        {
            st01_input_btns[i].GetComponent<Collider>().enabled = false;
        }
        st01_input_btns[num].GetComponent<SpriteRenderer>().enabled = false;

        // Debounce: each press cancels the previous pending check. For presses at 0 s and 0.3 s,
        // ToggleCheck runs once, at 0.8 s.
        if (invoke_check != null)
        {
            StopCoroutine(invoke_check);
        }

        invoke_check = null;
        invoke_check = CheckInvoke();
        // Both limiters stay on after this coroutine ends. They are released only by InputClear01
        // or InputFaild01.
        btn.top_limiter = true;
        btn.bottom_limiter = true;
        st01_input.ToggleInput(num);
        StartCoroutine(invoke_check);
        yield return new WaitForSeconds(0.1f);
        st01_input_btns[num].GetComponent<SpriteRenderer>().enabled = true;
        for (int i = 0; i < st01_input_btns.Length; i++)
        {
            st01_input_btns[i].GetComponent<Collider>().enabled = true;
        }
    }

    private IEnumerator CheckInvoke()
    {
        // Runs the check 0.5 s after the last press, unless a newer press stops this coroutine
        // first.
        yield return new WaitForSeconds(0.5f);
        st01_input.ToggleCheck();
    }

    //ポーチを開く
    public void Pouch_Open(bool open, bool sound = true)
    {
        if (sound) { AudioController.Play("open_02"); }
        // The two elements are always set opposite: open true shows element 0 and hides element 1,
        // and false does the reverse. Letter_Open uses the same scheme.
        st01_open_pouch[0].SetActive(open);
        st01_open_pouch[1].SetActive(!open);
    }
    //手紙を読む
    public void Letter_Open(bool open, bool sound = true)
    {
        if (sound) { AudioController.Play("letter_01"); }
        st01_open_letter[0].SetActive(open);
        st01_open_letter[1].SetActive(!open);
    }

    //イベント
    private IEnumerator IntroEvent()
    {
        UpscreenClose();
        AudioController.Play("open_01");
        // EventMode(true) and EventMode(false) bracket each timed animation in these coroutines,
        // with the wait between them matching the animation length.
        EventMode(true);
        yield return new WaitForSeconds(1f);
        EventMode(false);
        UpscreenShow("TextUp", "upscreen");
        TextShow("Intro", 10);
    }

    private IEnumerator CleanLeaf()
    {
        TweenAlpha tween = st01_leaf.GetComponent<TweenAlpha>();
        // The leaf's collider is turned off so it cannot be swept twice, and the key's collider is
        // turned on, so the key only responds once the leaf is gone.
        st01_leaf.GetComponent<Collider>().enabled = false;
        st01_key.GetComponent<Collider>().enabled = true;
        AudioController.Play("broom_01");
        EventMode(true);
        tween.PlayForward();
        yield return new WaitForSeconds(2f);
        EventMode(false);
        TextShow("Stage", 0);
    }

    private IEnumerator OpenLockDrawer()
    {
        AudioController.Play("unlock_01");
        EventMode(true);
        yield return new WaitForSeconds(1f);
        EventMode(false);
        TextShow("Common_01", 0);
        // Hides the lock object and enables the collider on the opened drawer's element 1 in
        // up_screen, which is what lets the drawer's contents be used next.
        st01_lock.SetActive(false);
        up_screen.sc00_drawer_open[1].GetComponent<Collider>().enabled = true;
    }

    private IEnumerator OpenLockPost()
    {
        AudioController.Play("unlock_01");
        EventMode(true);
        yield return new WaitForSeconds(1f);
        EventMode(false);
        TextShow("Common_01", 0);
        // Same sequence as OpenLockDrawer, but it unlocks the post's element 1. There is no lock
        // object to hide here.
        up_screen.sc00_post_open[1].GetComponent<Collider>().enabled = true;
    }

    private IEnumerator RemoveString()
    {
        TweenAlpha tween = st01_string.GetComponent<TweenAlpha>();
        AudioController.Play("sewing_01");
        // The collider is disabled before the fade, so a second tap during the 2 s animation
        // cannot start the removal again.
        st01_string.GetComponent<Collider>().enabled = false;
        EventMode(true);
        tween.PlayForward();
        yield return new WaitForSeconds(2f);
        EventMode(false);
        GetLetter02();
    }

    private IEnumerator RemoveString2()
    {
        TweenAlpha tween = st01_string.GetComponent<TweenAlpha>();
        AudioController.Play("scissors_01");
        st01_string.GetComponent<Collider>().enabled = false;
        EventMode(true);
        tween.PlayForward();
        yield return new WaitForSeconds(2f);
        EventMode(false);
        GetLetter02a();
    }

    private IEnumerator CutString()
    {
        TweenAlpha tween = st01_pouch_string.GetComponent<TweenAlpha>();
        // Disabling the pouch string's collider first keeps a second tap from consuming anything
        // during the animation. GetPouch02 then swaps pouch_01 for pouch_02.
        st01_pouch_string.GetComponent<Collider>().enabled = false;
        AudioController.Play("scissors_01");
        EventMode(true);
        tween.PlayForward();
        yield return new WaitForSeconds(2f);
        EventMode(false);
        GetPouch02();
    }

    private IEnumerator OpenHole()
    {
        TweenAlpha tween = st01_hole.GetComponent<TweenAlpha>();
        st01_hole.GetComponent<Collider>().enabled = false;
        AudioController.Play("shovel_01");
        EventMode(true);
        tween.PlayForward();
        yield return new WaitForSeconds(2f);
        EventMode(false);
        // st01_use_seed is activated only after digging. Its St01_Use_Seed branch in Gimmic is the
        // step that plants the seed.
        st01_use_seed.SetActive(true);
        TextShow("Stage", 8);
    }

    private IEnumerator CloseHole()
    {
        TweenAlpha tween_hole = st01_hole.GetComponent<TweenAlpha>();
        TweenAlpha tween_seed = st01_use_seed.GetComponent<TweenAlpha>();
        // The seed's collider is disabled and its sprite shown. Then the seed tween plays forward
        // while the hole tween plays in reverse, running OpenHole's animation backwards to fill
        // the hole.
        st01_use_seed.GetComponent<Collider>().enabled = false;
        st01_use_seed.GetComponent<SpriteRenderer>().enabled = true;
        EventMode(true);
        yield return new WaitForSeconds(1f);
        AudioController.Play("shovel_01");
        tween_seed.PlayForward();
        tween_hole.PlayReverse();
        yield return new WaitForSeconds(2f);
        UpscreenClose();
        EventMode(true);
        // Swapping st01_tree for sc00_tree puts the grown tree in place. Its Sc00_Tree branch
        // leads to the momonga text through momonga_flg.
        st01_tree.SetActive(false);
        sc00_tree.SetActive(true);
        AudioController.Play("grow_02");
        yield return new WaitForSeconds(2f);
        EventMode(false);
        UpscreenShow("TextUp", "upscreen");
        TextShow("Stage", 12);
    }

    private IEnumerator FlyingMomonga()
    {
        // The first balloon flies off on its tween. After the upper screen closes, its dummy is
        // hidden and st01_momonga appears. Finally balloon 1's collider is enabled so the chain
        // can go on.
        TweenPosition tween = st01_balloon[0].GetComponent<TweenPosition>();
        st01_pouch_string.GetComponent<Collider>().enabled = false;
        EventMode(true);
        tween.PlayForward();
        yield return new WaitForSeconds(3.5f);
        EventMode(false);
        UpscreenClose();
        EventMode(true);
        st01_balloon_dummy[0].SetActive(false);
        st01_momonga.SetActive(true);
        AudioController.Play("balloon_01");
        yield return new WaitForSeconds(3f);
        EventMode(false);
        st01_balloon[1].GetComponent<Collider>().enabled = true;
        UpscreenShow("TextUp", "upscreen");
        TextShow("Event_01", 10);
    }

    private IEnumerator GetBalloon_01()
    {
        // Plays sc01_up_tree's tween with its serialized from and to. GetBalloon_02 later
        // overwrites both.
        TweenPosition tween = sc01_up_tree.GetComponent<TweenPosition>();
        st01_balloon[1].SetActive(false);
        st01_balloon_dummy[1].SetActive(false);
        EventMode(true);
        tween.PlayForward();
        AudioController.Play("balloon_01");
        yield return new WaitForSeconds(2.5f);
        EventMode(false);
        TextShow("Stage", 14);
        // The item button and the action tool stay hidden during the balloon steps. ClearEvent
        // turns both back on.
        item.ItemBtnActive(false);
        ui.tool.action.obj.SetActive(false);
        st01_balloon[2].GetComponent<Collider>().enabled = true;

    }

    private IEnumerator GetBalloon_02()
    {
        TweenPosition tween = sc01_up_tree.GetComponent<TweenPosition>();
        st01_balloon[2].SetActive(false);
        st01_balloon_dummy[2].SetActive(false);
        EventMode(true);
        // Retargets the same tween to balloon_pos[0] to balloon_pos[1], and ResetToBeginning makes
        // it replay from the new start instead of staying at the end it reached in GetBalloon_01.
        tween.from = balloon_pos[0];
        tween.to = balloon_pos[1];
        tween.ResetToBeginning();
        tween.PlayForward();
        AudioController.Play("balloon_01");
        yield return new WaitForSeconds(2.5f);
        EventMode(false);
        TextShow("Stage", 16);
        item.ItemBtnActive(false);
        ui.tool.action.obj.SetActive(false);
        st01_balloon[3].GetComponent<Collider>().enabled = true;
    }

    private IEnumerator ClearEvent()
    {
        st01_nina.SetActive(true);
        st01_balloon[3].SetActive(false);
        st01_balloon_dummy[3].SetActive(false);
        item.ItemBtnActive(true);
        ui.tool.action.obj.SetActive(true);
        // Marks the stage as cleared. BackBtnAction checks this value and moves it to 2 when it
        // starts NextEvent.
        clear_flg = 1;
        UpscreenClose();
        // Both limiters are set while the bars fade out. Only the bottom one is released
        // afterwards, and the bottom bar is faded back in almost at once (0.01). The top bar's
        // fade-out is not awaited, and that bar is left faded and limited.
        btn.top_limiter = true;
        btn.bottom_limiter = true;
        ScreenActive(false);
        StartCoroutine(top_fade.FadeOut(2, 1));
        yield return StartCoroutine(bottom_fade.FadeOut(2, 1));
        btn.bottom_limiter = false;
        yield return StartCoroutine(bottom_fade.FadeIn(0.01f));
        ScreenActive(true);
        UpscreenShow("TextUp", "upscreen");
        TextShow("Clear", 0);
    }

    private IEnumerator NextEvent()
    {
        AdsBanner(false);
        EventMode(true);
        AudioController.StopMusic(2);
        st01_nina.GetComponent<TweenPosition>().PlayForward();
        yield return new WaitForSeconds(1f);
        // Each fade is awaited in turn, so event_obj only becomes active once the screen is
        // covered.
        yield return StartCoroutine(ui.mid_fade.FadeIn(1));
        yield return StartCoroutine(ui.top_fade.FadeIn(2));
     
        event_obj.SetActive(true);       
        yield return new WaitForSeconds(1f);
        AudioController.PlayMusic("bgm05");
        yield return StartCoroutine(ui.top_fade.FadeOut(1,1));
       
        yield return new WaitForSeconds(2.5f);
        event_main[0].SetActive(false);
        event_main[1].SetActive(true);
        yield return new WaitForSeconds(0.5f);
        event_kamome_02.GetComponent<TweenPosition>().PlayForward();
        yield return new WaitForSeconds(3.5f);
        event_main[0].SetActive(true);
        event_main[1].SetActive(false);
        yield return new WaitForSeconds(1f);
        event_kamome_01.SetActive(true);
        yield return new WaitForSeconds(0.3f);

        AudioController.Play("balloon_03");
        // The three event balloons are swapped for their broken versions in the order 2, 1, 0,
        // with 0.1 s between them.
        nina_face[0].SetActive(false);
        nina_face[1].SetActive(true);
        event_balloon[2].SetActive(false);
        event_break[2].SetActive(true);
        yield return new WaitForSeconds(0.1f);
        event_balloon[1].SetActive(false);
        event_break[1].SetActive(true);
        yield return new WaitForSeconds(0.1f);
        event_balloon[0].SetActive(false);
        event_break[0].SetActive(true);
        yield return new WaitForSeconds(0.5f);

        AudioController.Play("balloon_02");
        event_nina.GetComponent<TweenPosition>().PlayForward();
        yield return new WaitForSeconds(3f);
        event_main[0].SetActive(false);
        event_main[1].SetActive(true);
        yield return new WaitForSeconds(0.5f);
        // ResetToBeginning is needed because this tween already played forward earlier in this
        // coroutine. Without it, PlayForward would not move it again.
        event_kamome_02.GetComponent<TweenPosition>().ResetToBeginning();
        event_kamome_02.GetComponent<TweenPosition>().PlayForward();

        yield return new WaitForSeconds(1f);
        event_fukidashi.SetActive(true);
        yield return new WaitForSeconds(2.5f);
        yield return StartCoroutine(event_fade.FadeIn(2));
        yield return new WaitForSeconds(0.1f);
        main_panel.gameObject.SetActive(false);
        yield return new WaitForSeconds(0.1f);        
        // StageClear is started but not awaited, so this coroutine ends here while StageClear runs
        // on its own.
        StartCoroutine(StageClear());
    }
}
