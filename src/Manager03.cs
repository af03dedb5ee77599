/*
 * Runs one stage's scripted progress as a GameManager subclass. Start fades in the two tool bars
 * and shows the intro text. Gimmic routes taps on named 3D objects, and TapBtnAction routes
 * gimmick keys from the text script, to item pickups, screen changes and coroutines. Progress sits
 * in integer flags, plus the inherited intro_flg and clear_flg, and these flags pick the text or
 * action that each tap produces. Two keypads send presses to input components with a delayed
 * check, and a five-step route is compared with move_answer. After ClearEvent_01, each press of
 * the back button moves clear_flg on, through ClearEvent_02 and then NextEvent, which ends in
 * StageClear.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class Manager03:GameManager {
    /// <summary>
    /// Fade components on the top and bottom tool bars, cached in Awake; they are separate from
    /// ui.top_fade, which covers the upper screen.
    /// </summary>
    private UI_Fade top_fade;
    private UI_Fade bottom_fade;
    public GameObject st03_hamu = null;
    public GameObject sc04_door = null;
    public SpriteController st03_up_flower = null;
    public GameObject st03_emotion = null;
    public GameObject st03_kago = null;
    public GameObject st03_sozai = null;
    public GameObject st03_balloon = null;
    public GameObject st03_balloon_shadow = null;
    public GameObject st03_home = null;
    public GameObject st03_arrow = null;

    /// <summary>
    /// hamu_flg goes from 0 to 1 when BackBtnAction closes the intro, then from 1 to 2 in
    /// LocationEvent on screen 4, so Event_01 plays only once.
    /// </summary>
    private int hamu_flg = 0;
    /// <summary>
    /// usagi_flg is 0 before the first tap on St03_Usagi, 1 after it, and 2 once the workplace is
    /// reached; each value picks a different reply.
    /// </summary>
    private int usagi_flg = 0;
    /// <summary>
    /// kuma_flg becomes 1 on the first arrival at the workplace; the bear replies only after that,
    /// and MoveWorkplace plays its event text only while this is 0.
    /// </summary>
    private int kuma_flg = 0;
    /// <summary>
    /// move_flg 0 shows a hint, 1 opens the road screen, and 2 jumps straight to the workplace when
    /// St03_StartMove is tapped.
    /// </summary>
    private int move_flg = 0;
    private int book_flg = 0;
    /// <summary>
    /// Counts the basket and mushroom pickups together; UseBasketMushroom treats 2 as both
    /// collected.
    /// </summary>
    private int kago_mushroom_flg = 0;

    [Space(16)]
    [SerializeField]
    public GameObject st03_flower = null;
    public GameObject st03_book = null;
    public GameObject[] st03_mushroom;

    [Space(16)]
    [SerializeField]
    public GameObject st03_usagi = null;
    public GameObject[] st03_usagi_face;
    public GameObject[] st03_usagi_arm;
    public GameObject st03_bear = null;
    public GameObject[] st03_bear_face;
    public GameObject[] st03_bear_arm;

    [Space(16)]
    [SerializeField]
    public GameObject[] st03_book_open;
    [Space(16)]
    [SerializeField]
    public GameObject[] st03_moves;
    public GameObject[] st03_back_obj;

    /// <summary>
    /// Holds the route digits chosen so far in RoadMove; it is emptied after every fifth step.
    /// </summary>
    private string move_num = string.Empty;
    public string move_answer;

    public St01_Input st03_input_01 = null;
    public GameObject st03_input_obj_01 = null;
    public GameObject[] st03_input_btns_01;
    /// <summary>
    /// Handle to the pending delayed check, so a new press can cancel it before it runs.
    /// </summary>
    private IEnumerator invoke_check_01;
    public St03_Input_02 st03_input_02 = null;
    public GameObject st03_input_obj_02 = null;
    public GameObject[] st03_input_btns_02;
    private IEnumerator invoke_check_02;

    [Space(16)]
    [SerializeField]
    public GameObject event_obj = null;
    public TweenAlpha main_panel = null;
    public GameObject[] event_main;
    public UI_Fade event_fade = null;
    public GameObject event_mom = null;
    public GameObject mom_base = null;
    public GameObject[] mom_face;
    public GameObject nina_base = null;
    public GameObject[] nina_face;

    protected override void Awake() {
        base.Awake();
        top_fade = ui.tool.top.obj.GetComponent<UI_Fade>();
        bottom_fade = ui.tool.bottom.obj.GetComponent<UI_Fade>();
        // Both bar fades are initialised with 0 here, before Start activates the bars and fades
        // them in.
        top_fade.Init(0);
        bottom_fade.Init(0);
    }

    protected override IEnumerator Start() {
        yield return StartCoroutine(base.Start());

        AudioController.PlayMusic("bgm02");

        // The tool bars are switched on only after this upper-screen fade has finished.
        yield return StartCoroutine(ui.top_fade.FadeOut(2f, 1));

        ui.tool.top.obj.SetActive(true);
        ui.tool.bottom.obj.SetActive(true);
        // The top bar fade runs alongside; only the bottom fade is awaited before
        // ScreenActive(true).
        StartCoroutine(top_fade.FadeIn(1, 0));
        yield return StartCoroutine(bottom_fade.FadeIn(1, 0));
        ScreenActive(true);

        UpscreenShow("TextUp", "upscreen");
        TextShow("Intro", 0);
    }

    protected override void StageUpdate() {
        base.StageUpdate();
    }

    protected override void Gimmic(Transform obj3d = null, Transform obj2d = null) {
        base.Gimmic(obj3d, obj2d);
        string name3d = string.Empty;
        string name2d = string.Empty;

        // Only 3D hits are acted on; each case is keyed by the exact GameObject name.
        if (obj3d != null) {
            name3d = obj3d.name;
            switch(name3d) {
                case "St03_Book_Open":
                    St03_Book_Open(false);
                    break;
                case "St03_Book_Close":
                    // The first close shows Stage 16 and sets book_flg, which also unlocks the
                    // mushroom pickup further down; later closes only close the text.
                    if(book_flg == 0) {
                        book_flg = 1;
                        TextShow("Stage", 16);
                    } else {
                        TextClose();
                    }
                    St03_Book_Open(true);
                    break;
                case "Up_Flower_02":
                    // Flips the sprite between 0 and 1 on each tap; BackBtnAction sets it back to
                    // 0.
                    if(st03_up_flower.GetNowSpriteNum() == 0) {
                        TextClose();
                        st03_up_flower.ChangeNum(1);
                    } else {
                        TextClose();
                        st03_up_flower.ChangeNum(0);
                    }
                    break;
                case "St03_Usagi":
                    // The first tap also sets move_flg to 1, so St03_StartMove opens the road
                    // screen from then on.
                    if(usagi_flg == 0) {
                        usagi_flg = 1;
                        move_flg = 1;
                        TextShow("Event_02", 0);
                    } else if(usagi_flg == 2) {
                        TextShow("Stage", 14);
                    } else {
                        TextShow("Stage", 30);
                    }
                    break;
                case "St03_StartMove":
                    // Before the rabbit is spoken to, this shows a hint; after that it opens the
                    // route screen; once the route is solved it moves straight to the workplace.
                    if(move_flg == 0) {
                        UpscreenShow("TextUp", "upscreen");
                        TextShow("Stage", 4);
                    } else if (move_flg == 1) {
                        UpscreenShow("St03_Road", "upscreen");
                    } else {
                        StartCoroutine(MoveWorkplace());
                    }
                    break;
                case "St03_Grass":
                    StartCoroutine(RemoveGrass());
                    break;
                case "St03_Bear":
                    if(kuma_flg == 1) {
                        TextShow("Stage", 12);
                    }
                    break;
                case "St03_Book":
                    GetBook();
                    break;
                case "Sc02_Fusen_Kinoko":
                    // The mushroom can be taken only after the book has been closed once (book_flg
                    // 1).
                    if(book_flg == 0) {
                        TextShow("Stage", 18);
                    } else {
                        GetMushroom();
                    }
                    break;
                case "Sc04_Mom":
                    UseBasketMushroom();
                    break;
                case "Sc04_Hamu":
                    UpscreenShow("TextUp", "upscreen");
                    TextShow("Stage", 2);
                    break;
                case "St03_Home":
                    UpscreenShow("TextUp", "upscreen");
                    TextShow("Stage", 28);
                    break;
                default:
                    break;
            }
        }

        if (obj2d != null) {
            name2d = obj2d.name;
            switch (name2d) {
                default:
                    break;
            }
        }
    }

    public override void TapBtnAction() {
        base.TapBtnAction();

        // text_gimmic is the key attached to the current line of the text script; each case is a
        // side effect run when the player taps on.
        switch (ui.text.text_gimmic) {
            case "faceX":
                // Hides every face and then shows index 0, so exactly one face stays visible.
                for (int a = 0; a < screen.sc04_hamu_face.Length; a++) {
                    screen.sc04_hamu_face[a].SetActive(false);
                }

                screen.sc04_hamu_face[0].SetActive(true);
                break;
            case "get_flower":
                GetFlower();
                break;
            case "up_house":
                UpscreenChange("Sc02_RabbitHouse", "upscreen");
                break;
            case "kuma":
                // Same coroutine as the St03_StartMove tap, started from a text line here.
                StartCoroutine(MoveWorkplace());
                break;
            case "up_workspace":
                UpscreenChange("St03_Workplace", "upscreen");
                break;
            case "emo_disable":
                st03_emotion.SetActive(false);
                break;
            case "basket_show":
                st03_sozai.SetActive(false);
                st03_kago.SetActive(true);
                break;
            case "get_basket":
                GetBasket();
                break;
            case "use_flower":
                ItemUse("item_flower_02");
                break;
            default:
                break;
        }
    }

    public override void BackBtnAction() {
        base.BackBtnAction();

        // An else-if chain, so one press either ends the intro or moves clear_flg on by a single
        // step, never both.
        if (intro_flg == 0) {
            intro_flg = 1;

            // Setting hamu_flg to 1 arms the one-time Event_01 in LocationEvent on screen 4.
            hamu_flg = 1;
            screen.sc04_zou.SetActive(false);
            st03_arrow.SetActive(true);
        } else if (clear_flg == 1) {
            clear_flg = 2;
            StartCoroutine(ClearEvent_02());
        } else if (clear_flg == 2) {
            clear_flg = 3;
            StartCoroutine(NextEvent());
        }

        // Closes an open book without the sound, as part of backing out.
        if(st03_book_open[0].activeSelf) {
            St03_Book_Open(false, false);
        }

        if(st03_up_flower.GetNowSpriteNum() == 1) {
            st03_up_flower.ChangeNum(0);
        }
    }

    public override void LocationEvent(int screen_num) {
        base.LocationEvent(screen_num);

        switch (screen_num) {
            case 3:
                st03_hamu.SetActive(true);
                st03_home.SetActive(false);
                sc04_door.SetActive(true);
                break;
            case 4:
                // Runs only after the intro is closed and only once, because hamu_flg moves on to
                // 2.
                if (hamu_flg == 1) {
                    hamu_flg = 2;
                    for (int a = 0; a < screen.sc04_hamu_face.Length; a++) {
                        screen.sc04_hamu_face[a].SetActive(false);
                    }

                    // Face index 3 is shown for the event text started below.
                    screen.sc04_hamu_face[3].SetActive(true);
                    UpscreenShow("TextUp", "upscreen");
                    TextShow("Event_01", 0);
                }
                break;
            default:
                break;
        }
    }

    // 花を入手
    public void GetFlower() {
        ItemGet("item_flower_02", true);
        UpscreenChange("St03_GetFlower", "upscreen");
    }

    // 本を入手
    public void GetBook() {
        st03_book.SetActive(false);
        ItemGet("item_book_01", true);
        UpscreenClose();
        UpscreenShow("item_book_01", "item");
        TextShow("Item", 0);
    }

    // きのこを入手
    public void GetMushroom() {
        st03_mushroom[0].SetActive(false);
        st03_mushroom[1].SetActive(false);
        // Together with GetBasket this brings the count to 2 when each pickup has run once.
        kago_mushroom_flg += 1;
        ItemGet("item_mushroom_01", true);
        UpscreenClose();
        UpscreenShow("item_mushroom_01", "item");
        TextShow("Item", 2);
    }

    // 籠を入手
    public void GetBasket() {
        kago_mushroom_flg += 1;
        ItemGet("item_basket_01", true);
        UpscreenChange("item_basket_01", "upscreen");
    }

    // 籠か椎茸を持っている場合
    public void UseBasketMushroom() {
        // Holding the basket with the count below 2 gives Stage 24, holding only the mushroom
        // gives Stage 26, and holding neither gives Stage 22; with a count of 2 both items are
        // used up and ClearEvent_01 starts.
        if (item.item_state.Contains("item_basket_01")) {
            if (kago_mushroom_flg == 2) {
                ItemUse("item_basket_01");
                ItemUse("item_mushroom_01");
                StartCoroutine(ClearEvent_01());
            } else {
                UpscreenShow("TextUp", "upscreen");
                TextShow("Stage", 24);
            }
        } else if (item.item_state.Contains("item_mushroom_01")) {
            if (kago_mushroom_flg == 2) {
                ItemUse("item_basket_01");
                ItemUse("item_mushroom_01");
                StartCoroutine(ClearEvent_01());
            } else {
                UpscreenShow("TextUp", "upscreen");
                TextShow("Stage", 26);
            }
        } else {
            UpscreenShow("TextUp", "upscreen");
            TextShow("Stage", 22);
        }
    }

    public void InputAction01(int num) {
        // Wraps the coroutine so the caller can pass a plain int.
        StartCoroutine(InputEvent01(num));
    }

    public void InputFaild01() {
        // Releases the limiters that InputEvent01 set on each press.
        btn.top_limiter = false;
        btn.bottom_limiter = false;
    }

    // 入力数字を演出
    private IEnumerator InputEvent01(int num) {
        AudioController.Play("dish_01");

        // Colliders stay off for 0.1 s so one tap cannot register twice.
        for (int a = 0; a < st03_input_btns_01.Length; a++) {
            st03_input_btns_01[a].GetComponent<Collider>().enabled = false;
        }

        // Restarts the timer on each press: the old check is cancelled and a new one starts, so
        // ToggleCheck runs 0.5 s after the last press. For example, presses at 0.0 s and 0.3 s
        // lead to a single check at 0.8 s.
        if (invoke_check_01 != null) {
            StopCoroutine(invoke_check_01);
        }
        invoke_check_01 = null;
        invoke_check_01 = CheckInvoke();

        // The limiters stay on until a failure or clear callback releases them.
        btn.top_limiter = true;
        btn.bottom_limiter = true;
        st03_input_01.ToggleInput(num);
        StartCoroutine(invoke_check_01);

        yield return new WaitForSeconds(0.1f);

        for (int a = 0; a < st03_input_btns_01.Length; a++) {
            st03_input_btns_01[a].GetComponent<Collider>().enabled = true;
        }
    }

    // 入力完了後の強制判定チェック
    private IEnumerator CheckInvoke() {
        yield return new WaitForSeconds(0.5f);
        st03_input_01.ToggleCheck();
    }

    public void InputAction02(int num) {
        StartCoroutine(InputEvent02(num));
    }

    public void InputClear02() {
        // Releases the limiters and turns off the keypad colliders for good, so the solved lock
        // takes no more input while the drawer opens.
        btn.top_limiter = false;
        btn.bottom_limiter = false;

        for (int a = 0; a < st03_input_btns_02.Length; a++) {
            st03_input_btns_02[a].GetComponent<Collider>().enabled = false;
        }

        StartCoroutine(OpenLockDrawer());
    }

    public void InputFaild02() {
        btn.top_limiter = false;
        btn.bottom_limiter = false;
    }

    // 入力数字を演出
    private IEnumerator InputEvent02(int num) {
        AudioController.Play("input_02");

        for (int a = 0; a < st03_input_btns_02.Length; a++) {
            st03_input_btns_02[a].GetComponent<Collider>().enabled = false;
        }

        // The same debounce and restart-timer pattern as InputEvent01, applied to the second
        // keypad.
        if (invoke_check_02 != null) {
            StopCoroutine(invoke_check_02);
        }
        invoke_check_02 = null;
        invoke_check_02 = CheckInvoke2();

        btn.top_limiter = true;
        btn.bottom_limiter = true;
        st03_input_02.ToggleInput(num);
        StartCoroutine(invoke_check_02);

        yield return new WaitForSeconds(0.1f);

        for (int a = 0; a < st03_input_btns_02.Length; a++) {
            st03_input_btns_02[a].GetComponent<Collider>().enabled = true;
        }
    }

    // 入力完了後の強制判定チェック
    private IEnumerator CheckInvoke2() {
        yield return new WaitForSeconds(0.5f);
        st03_input_02.ToggleCheck();
    }

    public override void FaceChange(int num) {
        base.FaceChange(num);

        // Which face set changes depends on the speaker name shown in the label; any other speaker
        // is ignored.
        switch (ui.chara.name_labels.text) {
            case "うさみ":
                // Indexes past the array are ignored: with 3 faces, num 3 fails the test 3 >= 4
                // and nothing changes.
                if (st03_usagi_face.Length >= num + 1) {
                    for (int a = 0; a < st03_usagi_face.Length; a++) {
                        st03_usagi_face[a].SetActive(false);
                    }

                    st03_usagi_face[num].SetActive(true);
                }
                break;
            case "クマキチ":
                if (st03_bear_face.Length >= num + 1) {
                    for (int a = 0; a < st03_bear_face.Length; a++) {
                        st03_bear_face[a].SetActive(false);
                    }

                    st03_bear_face[num].SetActive(true);
                }
                break;
            default:
                break;
        }
    }

    public override void ArmChange(int num) {
        base.ArmChange(num);

        switch (ui.chara.name_labels.text) {
            case "うさみ":
                if (st03_usagi_arm.Length >= num + 1) {
                    for (int a = 0; a < st03_usagi_arm.Length; a++) {
                        st03_usagi_arm[a].SetActive(false);
                    }

                    st03_usagi_arm[num].SetActive(true);
                }
                break;
            case "クマキチ":
                if (st03_bear_arm.Length >= num + 1) {
                    for (int a = 0; a < st03_bear_arm.Length; a++) {
                        st03_bear_arm[a].SetActive(false);
                    }

                    st03_bear_arm[num].SetActive(true);
                }
                break;
            default:
                break;
        }
    }

    public override void FaceArmReset() {
        // Sets both characters back to face 0 and arm 0; each array needs at least one element.
        for(int a = 0; a < st03_usagi_face.Length; a++) {
            st03_usagi_face[a].SetActive(false);
        }

        st03_usagi_face[0].SetActive(true);

        for (int a = 0; a < st03_usagi_arm.Length; a++) {
            st03_usagi_arm[a].SetActive(false);
        }

        st03_usagi_arm[0].SetActive(true);

        for (int a = 0; a < st03_bear_face.Length; a++) {
            st03_bear_face[a].SetActive(false);
        }

        st03_bear_face[0].SetActive(true);

        for (int a = 0; a < st03_bear_arm.Length; a++) {
            st03_bear_arm[a].SetActive(false);
        }

        st03_bear_arm[0].SetActive(true);
    }

    // 本の開閉
    public void St03_Book_Open(bool open, bool sound = true) {
        if(sound) {
            AudioController.Play("book_01");
        }

        // Index 0 is the open view and index 1 the closed view, and exactly one of them is shown.
        st03_book_open[0].SetActive(open);
        st03_book_open[1].SetActive(!open);
    }

    public void BtnRoadMove(int num) {
        StartCoroutine(RoadMove(num));
    }

    private IEnumerator RoadMove(int num) {
        AudioController.Play("btn_move");
        item.ItemBtnActive(false);
        ui.tool.action.obj.SetActive(false);
        EventMode(true);

        // The route buttons are hidden during the transition so no second step can start.
        for (int a = 0; a < st03_moves.Length; a++) {
            st03_moves[a].SetActive(false);
        }

        // Appends the step as text; starting from empty, steps 2 and 3 give "23".
        move_num = move_num + string.Empty + num;

        yield return StartCoroutine(ui.top_fade.FadeIn(0.5f, 0f));

        // On the fifth step the screen changes while the fade covers it: a match opens the
        // workplace, and a mismatch closes the upper screen.
        if(move_num.Length == 5) {
            if(move_num == move_answer) {
                UpscreenChange("St03_Workplace", "upscreen");
            } else {
                UpscreenClose();
            }
        }

        yield return new WaitForSeconds(0.1f);
        yield return StartCoroutine(ui.top_fade.FadeOut(0.5f, 1));
        EventMode(false);

        // After the fade, a match puts the flags into the same state as a first MoveWorkplace; a
        // mismatch clears the route, shows Stage 10 and brings the buttons back. With fewer than
        // five steps the buttons simply come back for the next step.
        if (move_num.Length == 5) {
            if (move_num == move_answer) {
                move_flg = 2;
                move_num = string.Empty;
                kuma_flg = 1;
                usagi_flg = 2;

                item.ItemBtnActive(true);
                ui.tool.action.obj.SetActive(true);
                TextShow("Event_03", 10);
            } else {
                move_num = string.Empty;
                item.ItemBtnActive(true);
                ui.tool.action.obj.SetActive(true);
                UpscreenShow("TextUp", "upscreen");
                TextShow("Stage", 10);

                for (int a = 0; a < st03_moves.Length; a++) {
                    st03_moves[a].SetActive(true);
                }
            }
        } else {
            for (int a = 0; a < st03_moves.Length; a++) {
                st03_moves[a].SetActive(true);
            }
        }
    }

    // 小麦の芽を撤去するイベント
    private IEnumerator RemoveGrass() {
        // st03_back_obj[4] fades out through its TweenAlpha, and its TweenPosition is turned off
        // so it stops moving.
        TweenAlpha tween = st03_back_obj[4].GetComponent<TweenAlpha>();
        TweenPosition tween_pos = st03_back_obj[4].GetComponent<TweenPosition>();
        EventMode(true);
        AudioController.Play("gasa_01");
        tween.PlayForward();
        tween_pos.enabled = false;

        yield return new WaitForSeconds(2.5f);
        EventMode(false);
        ui.tool.action.obj.SetActive(true);
        TextShow("Event_03", 0);
    }

    // 作業場へ移動
    private IEnumerator MoveWorkplace() {
        EventMode(true);
        AudioController.Play("btn_move");
        // The upper screen is swapped while the fade covers it, with the "soundoff" argument.
        yield return StartCoroutine(ui.top_fade.FadeIn(0.5f, 0f));
        UpscreenClose();
        UpscreenShow("St03_Workplace", "soundoff");
        yield return StartCoroutine(ui.top_fade.FadeOut(0.5f, 1));
        EventMode(false);

        // Only the first arrival sets the flags and plays Event_03 from index 10.
        if(kuma_flg == 0) {
            kuma_flg = 1;
            usagi_flg = 2;
            TextShow("Event_03", 10);
        }
    }

    private IEnumerator OpenLockDrawer() {
        AudioController.Play("unlock_01");
        EventMode(true);

        yield return new WaitForSeconds(1);

        EventMode(false);
        UpscreenClose();
        UpscreenShow("Sc04_Desk", "upscreen");
        TextShow("Common_01", 0);
        st03_input_obj_02.SetActive(false);
        // The drawer's collider is turned on only after the unlock, so it becomes tappable then.
        up_screen.sc04_drawer_open[1].GetComponent<Collider>().enabled = true;
    }

    private IEnumerator ClearEvent_01() {
        // clear_flg 1 makes the next back-button press start ClearEvent_02.
        clear_flg = 1;
        screen.sc04_zou.SetActive(true);
        item.ItemBtnActive(true);
        ui.tool.action.obj.SetActive(true);
        UpscreenClose();
        // Both screens are blocked during the 2 s fade; afterwards only the bottom limiter is
        // released.
        btn.top_limiter = true;
        btn.bottom_limiter = true;
        ScreenActive(false);
        StartCoroutine(top_fade.FadeOut(2f, 1f));
        yield return StartCoroutine(bottom_fade.FadeOut(2f, 1f));
        btn.bottom_limiter = false;
        // A near-instant fade-in of the bottom bar before the clear text appears.
        yield return StartCoroutine(bottom_fade.FadeIn(0.01f, 0));
        ScreenActive(true);
        UpscreenShow("TextUp", "upscreen");
        TextShow("Clear", 0);
    }

    private IEnumerator ClearEvent_02() {
        clear_flg = 2;
        // Holds back ads and hides the banner while the clear scene plays; NextEvent sets
        // ads_limiter back to false.
        ads_limiter = true;
        AdsBanner(false);
        EventMode(true);
        yield return StartCoroutine(ui.top_fade.FadeIn(1, 0));
        st03_balloon.SetActive(true);
        st03_balloon_shadow.SetActive(true);
        screen.sc04_mom.SetActive(false);
        AudioController.Play("sewing_01");

        // Shows only face index 3 while the upper screen is covered.
        for (int a = 0; a < screen.sc04_zou_face.Length; a++) {
            screen.sc04_zou_face[a].SetActive(false);
        }

        screen.sc04_zou_face[3].SetActive(true);

        yield return new WaitForSeconds(1f);

        yield return StartCoroutine(ui.top_fade.FadeOut(1, 1));
        EventMode(false);
        UpscreenShow("TextUp", "upscreen");
        TextShow("Clear", 10);
    }

    private IEnumerator NextEvent() {
        ads_limiter = false;
        AdsBanner(false);
        EventMode(true);
        st03_balloon.GetComponent<TweenPosition>().PlayForward();
        st03_balloon_shadow.GetComponent<TweenScale>().PlayForward();
        AudioController.StopMusic(2f);
        // The mid and top fades both finish before event_obj is shown.
        yield return StartCoroutine(ui.mid_fade.FadeIn(1, 0));
        yield return StartCoroutine(ui.top_fade.FadeIn(2, 0));
        event_obj.SetActive(true);
        yield return new WaitForSeconds(1);
        AudioController.PlayMusic("bgm05");
        yield return StartCoroutine(ui.top_fade.FadeOut(1, 1));
        yield return new WaitForSeconds(3f);
        // Swaps the faces from index 0 to index 1 three seconds after the screen is shown.
        mom_face[1].SetActive(true);
        mom_face[0].SetActive(false);
        nina_face[1].SetActive(true);
        nina_face[0].SetActive(false);

        yield return new WaitForSeconds(1.5f);
        event_mom.GetComponent<TweenPosition>().PlayForward();

        yield return new WaitForSeconds(1.5f);

        yield return StartCoroutine(event_fade.FadeIn(2, 0));
        yield return new WaitForSeconds(0.1f);
        // The main panel is hidden under event_fade, and then StageClear starts.
        main_panel.gameObject.SetActive(false);
        yield return new WaitForSeconds(0.1f);

        StartCoroutine(StageClear());
    }
}
