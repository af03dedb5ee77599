/*
 * Runs one puzzle stage: clicks on scene objects arrive in Gimmic by object name and are routed to
 * item pickup (Get*) and item use (Use*) methods. Those methods toggle objects, enable the
 * collider of the next clickable object and show item or story text. Two code inputs report back
 * through the InputAction, InputClear and InputFaild methods, and they unlock a box and a drawer.
 * Integer flags in fields track progress: picking up the shell and then reaching screen 9 starts
 * the clear sequence, and later back-button presses advance it through ClearEvent_02 to
 * StageClear.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Manager06 : GameManager {
    /// <summary>
    /// Fade components on the two tool panels, looked up in Awake, faded in together in Start and
    /// faded out together in ClearEvent.
    /// </summary>
    private UI_Fade top_fade;
    private UI_Fade bottom_fade;

    public GameObject[]     st06_seaweeb;
    public GameObject       st06_cut_crab;
    public GameObject       sc08_house;
    public GameObject       st06_lock;
    public GameObject       sc09_dolphin;

    /// <summary>
    /// Set to 1 on the first arrival at screen 9 so FirstMove runs only once.
    /// </summary>
    private int             move_flg;
    /// <summary>
    /// 0 until the octopus is first clicked; after that, its click shows a different text entry.
    /// </summary>
    private int             octopus_flg;
    /// <summary>
    /// 0 until GetShell sets it to 2; LocationEvent moves 2 to 3 on reaching screen 9 and starts
    /// ClearEvent, so the clear sequence starts once.
    /// </summary>
    private int             get_shell;

    [SerializeField, Space(16)]
    public GameObject[]     st06_box;
    public GameObject[]     st06_crab;
    public GameObject[]     st06_shovel;
    public GameObject       st06_key;
    public GameObject       st06_scope;
    public GameObject       st06_shell;

    [SerializeField, Space(16)]
    public GameObject[]     st06_box_open;

    [SerializeField, Space(16)]
    public St06_Input_01    st06_input_01;
    public GameObject       st06_input_obj_01;
    public GameObject[]     st06_input_btns_01;
    /// <summary>
    /// Holds the pending delayed check from CheckInvoke_01 so that each new press can stop it and
    /// start a fresh one.
    /// </summary>
    private IEnumerator     invoke_check_01;

    public St06_Input_02    st06_input_02;
    public GameObject       st06_input_obj_02;
    public GameObject[]     st06_input_btns_02;

    protected override void Awake() {
        base.Awake();

        // Awake runs before Start, so both fades are set up with Init(0f) before Start calls
        // FadeIn on them.
        top_fade = ui.tool.top.obj.GetComponent<UI_Fade>();
        bottom_fade = ui.tool.bottom.obj.GetComponent<UI_Fade>();

        top_fade.Init(0f);
        bottom_fade.Init(0f);
    }

    protected override IEnumerator Start() {
        yield return StartCoroutine(base.Start());

        AudioController.PlayMusic("bgm04");

        // Waits for the stage's top fade (2s) before the tool panels are shown. The two panel
        // fades then run side by side, and only the bottom one is awaited because both last 1s.
        yield return StartCoroutine(ui.top_fade.FadeOut(2f, 1f));
        ui.tool.top.obj.SetActive(true);
        ui.tool.bottom.obj.SetActive(true);
        StartCoroutine(top_fade.FadeIn(1f, 0f));
        yield return StartCoroutine(bottom_fade.FadeIn(1f, 0f));

        ScreenActive(true);

        UpscreenShow("TextUp", "upscreen");
        TextShow("Intro", 0);
    }

    protected override void StageUpdate() {
        base.StageUpdate();
    }

    /// <summary>
    /// オブジェクトごとの遷移処理
    /// </summary>
    protected override void Gimmic(Transform obj3d = null, Transform obj2d = null) {
        base.Gimmic(obj3d, obj2d);

        string name3d = string.Empty;
        string name2d = string.Empty;

        if (obj3d != null) {
            name3d = obj3d.name;
            // Routes by the clicked object's name; a name not listed does nothing beyond
            // base.Gimmic. A click on St06_Box_Open closes the box and a click on St06_Box_Close
            // opens it.
            switch (name3d) {
                case "St06_Box_Open":
                    St06_Box_Open(false);
                    break;
                case "St06_Box_Close":
                    TextClose();
                    St06_Box_Open(true);
                    break;
                case "Sc08_Santa":
                    UpscreenShow("TextUp", "upscreen");
                    TextShow("Stage", 0);
                    break;
                case "Sc08_Tonakai":
                    UpscreenShow("TextUp", "upscreen");
                    TextShow("Stage", 2);
                    break;
                case "Sc09_Octopus_01":
                    // The first click shows Event_02 entry 0 and sets the flag; every later click
                    // shows Event_01 entry 2.
                    if (octopus_flg == 0) {
                        octopus_flg = 1;
                        UpscreenShow("TextUp", "upscreen");
                        TextShow("Event_02", 0);
                    } else {
                        UpscreenShow("TextUp", "upscreen");
                        TextShow("Event_01", 2);
                    }
                    break;
                case "St06_Crab":
                    GetCrab();
                    break;
                case "St06_Seaweed":
                    UseCrab();
                    break;
                case "St06_Shovel":
                    GetShovel();
                    break;
                case "St06_Box":
                    UseShovel();
                    break;
                case "St06_Key":
                    GetKey();
                    break;
                case "St06_Scope":
                    GetScope();
                    break;
                case "St06_Yacht":
                    UseScope();
                    break;
                case "St06_Up_Lock":
                    UseKey();
                    break;
                case "St06_Shell":
                    GetShell();
                    break;
                case "Sc08_Cabinet":
                    TextClose();
                    break;
                case "St06_Input_01":
                    TextClose();
                    break;
                case "Sc08_Input_01":
                    TextClose();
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
        // Sc08_Octopus and every other value fall through with no action, so a tap does only what
        // base.TapBtnAction does.
        switch (ui.text.text_gimmic) {
            case "Sc08_Octopus":
                break;
            default:
                break;
        }
    }

    public override void BackBtnAction() {
        base.BackBtnAction();

        // Only one branch runs per press. The first press sets intro_flg. Once ClearEvent has set
        // clear_flg to 1, each press advances it: 1 to 2 starts ClearEvent_02, and 2 to 3 starts
        // StageClear.
        if (intro_flg == 0) {
            intro_flg = 1;
        } else if (clear_flg == 1) {
            clear_flg = 2;
            StartCoroutine(ClearEvent_02());
        } else if (clear_flg == 2) {
            clear_flg = 3;
            StartCoroutine(StageClear());
        }

        // Separate from the flags, a back press while st06_box_open[0] is active closes the box
        // without the sound.
        if (st06_box_open[0].activeSelf) {
            St06_Box_Open(false, false);
        }
    }

    public override void LocationEvent(int screen_num) {
        base.LocationEvent(screen_num);

        switch (screen_num) {
            case 9:
                // Both checks can fire on the same visit; the flag values let each happen only
                // once.
                if (move_flg == 0) {
                    move_flg = 1;
                    StartCoroutine(FirstMove());
                }

                if (get_shell == 2) {
                    get_shell = 3;
                    StartCoroutine(ClearEvent());
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// アイテム処理
    /// </summary>
    public void GetCrab() {
        // Hides both crab objects and enables the collider on st06_box[1] so that it can be
        // clicked.
        st06_crab[0].SetActive(false);
        st06_crab[1].SetActive(false);

        st06_box[1].GetComponent<Collider>().enabled = true;

        ItemGet("item_crab_01");

        UpscreenClose();
        UpscreenShow("item_crab_01", "item");
        TextShow("Item", 0);
    }

    public void GetShovel() {
        st06_shovel[0].SetActive(false);
        st06_shovel[1].SetActive(false);

        ItemGet("item_shovel_01");

        UpscreenClose();
        UpscreenShow("item_shovel_01", "item");
        TextShow("Item", 2);
    }

    public void GetBox() {
        st06_box[0].SetActive(false);
        st06_box[1].SetActive(false);

        ItemGet("item_box_02");

        UpscreenClose();
        UpscreenShow("item_box_02", "item");
        TextShow("Item", 4);
    }

    public void GetKey() {
        // Taking the key makes st06_scope clickable; the upscreen shows the box item and then the
        // key item.
        st06_key.SetActive(false);
        st06_scope.GetComponent<Collider>().enabled = true;

        ItemGet("item_key_02");

        UpscreenClose();
        UpscreenShow("item_box_02", "item");
        UpscreenShow("item_key_02", "item");
        TextShow("Item", 6);
    }

    public void GetScope() {
        st06_scope.SetActive(false);

        // The box item is used up here and replaced by the scope.
        ItemUse("item_box_02");
        ItemGet("item_scope_01");

        UpscreenClose();
        UpscreenShow("item_scope_01", "item");
        TextShow("Item", 8);
    }

    public void GetShell() {
        // Marks the shell as taken; the clear sequence waits for LocationEvent to see this value
        // at screen 9.
        get_shell = 2;

        st06_shell.SetActive(false);

        ItemGet("item_shell_01");

        UpscreenClose();
        UpscreenShow("item_shell_01", "item");
        TextShow("Item", 10);
    }

    public void UseCrab() {
        // UseCrab, UseShovel and UseKey use up the item only when it is held, then start the
        // matching coroutine; without the item, a text entry is shown instead.
        if (item.item_state.Contains("item_crab_01")) {
            ItemUse("item_crab_01");
            StartCoroutine(RemoveSeaweed());
        } else {
            TextShow("Stage", 6);
        }
    }

    public void UseShovel() {
        if (item.item_state.Contains("item_shovel_01")) {
            ItemUse("item_shovel_01");
            StartCoroutine(RemoveSand());
        } else {
            TextShow("Stage", 8);
        }
    }

    public void UseKey() {
        if (item.item_state.Contains("item_key_02")) {
            ItemUse("item_key_02");
            StartCoroutine(OpenLockDoor());
        } else {
            TextShow("Common_01", 4);
        }
    }

    public void UseScope() {
        // The scope is checked but not used up, so every click while it is held shows the sea view
        // again.
        if (item.item_state.Contains("item_scope_01")) {
            UpscreenShow("St06_Sea", "upscreen");
            TextShow("Stage", 10);
        } else {
            UpscreenShow("TextUp", "upscreen");
            TextShow("Stage", 12);
        }
    }

    public void InputAction01(int num) {
        StartCoroutine(InputEvent01(num));
    }

    /// <summary>
    /// Runs when the first code input is correct. It releases both limiters set in InputEvent01 and
    /// disables every input button before unlocking the box, so the solved input takes no more
    /// presses.
    /// </summary>
    public void InputClear01() {
        btn.top_limiter = false;
        btn.bottom_limiter = false;

        for (int i = 0; i < st06_input_btns_01.Length; i++) {
            st06_input_btns_01[i].GetComponent<Collider>().enabled = false;
        }

        StartCoroutine(OpenLockBox());
    }

    /// <summary>
    /// A wrong code only releases the limiters; the entered values stay as they are.
    /// </summary>
    public void InputFaild01() {
        btn.top_limiter = false;
        btn.bottom_limiter = false;
    }

    private IEnumerator InputEvent01(int num) {
        AudioController.Play("input_01");

        // All buttons are disabled and the pressed one is hidden for 0.1s, which gives press
        // feedback and blocks overlapping presses.
        for (int i = 0; i < st06_input_btns_01.Length; i++) {
            st06_input_btns_01[i].GetComponent<Collider>().enabled = false;
        }
        st06_input_btns_01[num].GetComponent<SpriteRenderer>().enabled = false;

        // Restarting the delayed check on each press makes ToggleCheck run only 0.5s after the
        // last press. Presses at 0s and 0.3s give one check, at 0.8s.
        if (invoke_check_01 != null) {
            StopCoroutine(invoke_check_01);
        }
        invoke_check_01 = null;
        invoke_check_01 = CheckInvoke_01();

        // The limiters stay on until InputClear01 or InputFaild01 is called.
        btn.top_limiter = true;
        btn.bottom_limiter = true;
        st06_input_01.ToggleInput(num);
        StartCoroutine(invoke_check_01);

        yield return new WaitForSeconds(0.1f);

        st06_input_btns_01[num].GetComponent<SpriteRenderer>().enabled = true;
        for (int i = 0; i < st06_input_btns_01.Length; i++) {
            st06_input_btns_01[i].GetComponent<Collider>().enabled = true;
        }
    }

    private IEnumerator CheckInvoke_01() {
        yield return new WaitForSeconds(0.5f);

        st06_input_01.ToggleCheck();
    }

    public void InputAction02(int num) {
        StartCoroutine(InputEvent02(num));
    }

    public void InputClear02() {
        StartCoroutine(OpenLockDrawer());
    }

    public void InputFaild02() {
        TextShow("Common_01", 2);
        st06_input_02.TenkeyReset();
    }

    private IEnumerator InputEvent02(int num) {
        AudioController.Play("input_02");

        // Unlike the first input, the digit reaches TenkeyInput only after the 0.1s feedback, once
        // the buttons are enabled again.
        for (int i = 0; i < st06_input_btns_02.Length; i++) {
            st06_input_btns_02[i].GetComponent<Collider>().enabled = false;
        }
        st06_input_btns_02[num].GetComponent<SpriteRenderer>().enabled = false;

        yield return new WaitForSeconds(0.1f);

        st06_input_btns_02[num].GetComponent<SpriteRenderer>().enabled = true;
        for (int i = 0; i < st06_input_btns_02.Length; i++) {
            st06_input_btns_02[i].GetComponent<Collider>().enabled = true;
        }

        st06_input_02.TenkeyInput(num);
    }

    /// <summary>
    /// 顔や腕パーツの処理
    /// </summary>
    public override void FaceChange(int num) {
        // Selects the face set by the speaker's name label. num must be below the set's length:
        // with 3 faces, num 2 is shown and num 3 leaves the faces unchanged. The second listed
        // name has no faces to change.
        switch (ui.chara.name_labels.text) {
            default:
                break;
            case "サンタ":
                if (screen.sc08_santa_face.Length >= num + 1) {
                    for (int i = 0; i < screen.sc08_santa_face.Length; i++) {
                        screen.sc08_santa_face[i].SetActive(false);
                    }
                    screen.sc08_santa_face[num].SetActive(true);
                }
                break;
            case "トナカイ":
                break;
            case "タコ美":
                if (screen.sc08_octopus_face.Length >= num + 1) {
                    for (int i = 0; i < screen.sc08_octopus_face.Length; i++) {
                        screen.sc08_octopus_face[i].SetActive(false);
                    }
                    screen.sc08_octopus_face[num].SetActive(true);
                }
                break;
            case "ルカ":
                if (screen.sc08_dolphin_face.Length >= num + 1) {
                    for (int i = 0; i < screen.sc08_dolphin_face.Length; i++) {
                        screen.sc08_dolphin_face[i].SetActive(false);
                    }
                    screen.sc08_dolphin_face[num].SetActive(true);
                }
                break;
        }
    }

    /// <summary>
    /// Restores the defaults: face 0 for the first two sets, face 2 for the dolphin set, and arms 0
    /// and 1. The dolphin faces therefore need at least 3 entries and the arms at least 2.
    /// </summary>
    public override void FaceArmReset() {
        for (int i = 0; i < screen.sc08_santa_face.Length; i++) {
            screen.sc08_santa_face[i].SetActive(false);
        }
        screen.sc08_santa_face[0].SetActive(true);

        for (int i = 0; i < screen.sc08_octopus_face.Length; i++) {
            screen.sc08_octopus_face[i].SetActive(false);
        }
        screen.sc08_octopus_face[0].SetActive(true);

        for (int i = 0; i < screen.sc08_dolphin_face.Length; i++) {
            screen.sc08_dolphin_face[i].SetActive(false);
        }
        screen.sc08_dolphin_face[2].SetActive(true);

        for (int i = 0; i < screen.sc08_santa_arm.Length; i++) {
            screen.sc08_santa_arm[i].SetActive(false);
        }
        screen.sc08_santa_arm[0].SetActive(true);
        screen.sc08_santa_arm[1].SetActive(true);
    }

    /// <summary>
    /// 木箱を閉めたり開けたりする処理
    /// </summary>
    public void St06_Box_Open(bool open, bool sound = true) {
        if (sound) {
            AudioController.Play("open_03");
        }
        // Shows exactly one of the two box objects: open=true shows [0] and hides [1], and false
        // does the reverse.
        st06_box_open[0].SetActive(open);
        st06_box_open[1].SetActive(!open);
    }

    private IEnumerator FirstMove() {
        // Each event coroutine wraps its timed part in EventMode(true) and EventMode(false) and
        // shows its text only afterwards.
        EventMode(true);
        yield return new WaitForSeconds(1f);
        EventMode(false);
        UpscreenClose();
        UpscreenShow("TextUp", "upscreen");
        TextShow("Event_01", 0);
    }

    private IEnumerator RemoveSeaweed() {
        EventMode(true);
        st06_cut_crab.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        // The seaweed fades by its TweenAlpha during the 2s wait. Both seaweed objects are then
        // hidden and st06_shovel[1] becomes clickable.
        st06_seaweeb[1].GetComponent<TweenAlpha>().PlayForward();
        AudioController.Play("scissors_01");
        yield return new WaitForSeconds(2f);
        EventMode(false);
        st06_cut_crab.SetActive(false);
        st06_seaweeb[0].SetActive(false);
        st06_seaweeb[1].SetActive(false);
        st06_shovel[1].GetComponent<Collider>().enabled = true;
        TextShow("Stage", 4);
    }

    private IEnumerator RemoveSand() {
        EventMode(true);
        yield return new WaitForSeconds(0.5f);
        st06_box[1].GetComponent<TweenAlpha>().PlayForward();
        AudioController.Play("shovel_01");
        yield return new WaitForSeconds(2f);
        EventMode(false);
        // Once the sand fade finishes, digging gives the box to the player as an item.
        GetBox();
    }

    private IEnumerator OpenLockBox() {
        AudioController.Play("unlock_01");
        EventMode(true);
        yield return new WaitForSeconds(1f);
        EventMode(false);
        UpscreenClose();
        UpscreenShow("item_box_02", "upscreen");
        TextShow("Common_01", 0);
        // The input panel is hidden and st06_box_open[1] gets its collider, so the box can be
        // opened only after the code is solved.
        st06_input_obj_01.SetActive(false);
        st06_box_open[1].GetComponent<Collider>().enabled = true;
    }

    private IEnumerator OpenLockDoor() {
        AudioController.Play("unlock_01");
        EventMode(true);
        yield return new WaitForSeconds(1f);
        EventMode(false);
        UpscreenClose();
        UpscreenShow("Sc08_House", "upscreen");
        TextShow("Common_01", 0);
        sc08_house.SetActive(true);
        st06_lock.SetActive(false);
    }

    private IEnumerator OpenLockDrawer() {
        AudioController.Play("unlock_01");
        EventMode(true);
        yield return new WaitForSeconds(1f);
        EventMode(false);
        UpscreenClose();
        UpscreenShow("Sc08_Cabinet", "upscreen");
        TextShow("Common_01", 0);
        st06_input_obj_02.SetActive(false);
        // Once the input panel is hidden, the drawer's collider in the up_screen view is enabled.
        up_screen.sc08_drawer_open[1].GetComponent<Collider>().enabled = true;
    }

    private IEnumerator ClearEvent() {
        // Sets clear_flg to 1 so the next back press starts ClearEvent_02, locks both button
        // limiters and fades both panels out in parallel over 2s.
        item.ItemBtnActive(true);
        ui.tool.action.obj.SetActive(true);
        clear_flg = 1;
        UpscreenClose();
        btn.top_limiter = true;
        btn.bottom_limiter = true;
        ScreenActive(false);
        StartCoroutine(top_fade.FadeOut(2f, 1f));
        yield return StartCoroutine(bottom_fade.FadeOut(2f, 1f));

        // Only the bottom limiter is released and the bottom panel snaps back in (0.01s); the top
        // limiter stays on.
        btn.bottom_limiter = false;
        yield return StartCoroutine(bottom_fade.FadeIn(0.01f, 0f));
        ScreenActive(true);

        UpscreenShow("TextUp", "upscreen");
        TextShow("Clear", 0);
    }

    private IEnumerator ClearEvent_02() {
        // Matches the value BackBtnAction already set before starting this coroutine.
        clear_flg = 2;
        EventMode(true);
        yield return new WaitForSeconds(0.5f);

        // Plays the shell sound, and after 2s a splash as the dolphin appears; the final text
        // follows 2s later.
        AudioController.Play("shell_01");

        yield return new WaitForSeconds(2f);

        AudioController.Play("splash_01");
        sc09_dolphin.SetActive(true);

        yield return new WaitForSeconds(2f);
        EventMode(false);

        UpscreenShow("TextUp", "upscreen");
        TextShow("Clear", 10);
    }
}
