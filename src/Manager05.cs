/*
 * Runs one puzzle stage by routing three kinds of input: taps on named 3D objects (Gimmic), tags
 * attached to dialog lines (TapBtnAction) and dialog dismissals (BackBtnAction). The counters
 * get_flyer, penguin_flg and the inherited clear_flg record progress and decide which dialog line
 * or coroutine each tap starts. Three puzzles feed that progress: a lock pad handled by St01_Input
 * that opens a box, an ice keypad handled by St08_Input that only works while the wood item is
 * held, and a bucket-swapping puzzle checked against answer_bucket. Timed animations run as
 * coroutines wrapped in EventMode(true) and EventMode(false) calls. The ending chain ClearEvent,
 * KumaPunch, SpownPenguin, NextEvent advances one step per back press through clear_flg and
 * finishes in StageClear.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;

public class Manager05 : GameManager
{
	/// <summary>
	/// Fade components on the top and bottom tool bars, fetched and initialised in Awake, then
	/// faded in by Start and faded out again by ClearEvent.
	/// </summary>
	UI_Fade top_fade;
	UI_Fade bottom_fade;

	public GameObject[] st05_hint_02;
	public GameObject[] st05_hint_note_02;

	public GameObject[] st05_bigice;
	public GameObject[] st05_penguin;
	public GameObject[] st05_splash;
	/// <summary>
	/// Flyer and bucket progress: 0 at start, 2 after GetFlyer, 3 once the snowman has started
	/// Event_01, 4 after the "get_bucket" tag; Gimmic uses it to pick the bear and snowman lines.
	/// </summary>
	int get_flyer;
	/// <summary>
	/// Becomes 1 after the first full SnowSing, so the Stage 12 line is shown only once.
	/// </summary>
	int listening_sing;
	/// <summary>
	/// Penguin progress: 1 after the "get_flower" tag, 2 after the first penguin tap, 3 once the
	/// flower is handed over; at 3 a bear tap starts ClearEvent.
	/// </summary>
	int penguin_flg;

	[SerializeField, Space (16f)]
	public GameObject st05_wood;
	public GameObject st05_flyer;
	public GameObject[] st05_bucket;
	public GameObject st05_flower;

	[SerializeField, Space (16f)]
	public GameObject st05_fox;
	public GameObject[] st05_fox_face;

	public GameObject st05_bear;
	public GameObject[] st05_bear_face_01;
	public GameObject[] st05_bear_arm_01;
	public GameObject[] st05_bear_02;
	public GameObject[] st05_penguin_swim;
	public GameObject st05_nina;
	public GameObject[] st05_nina_arm;

	[SerializeField, Space (16f)]
	public GameObject st05_use_bucket;
	public GameObject st05_snow_sing;
	public TweenAlpha[] st05_snow_mouth;
	public TweenAlpha[] st05_hint;
	public TweenAlpha[] st05_hint_note;
	/// <summary>
	/// -1 means no head bucket is selected, 0 to Length-1 holds the first bucket of a pending swap,
	/// and 100 marks the puzzle as solved, which stops BackBtnAction from resetting it.
	/// </summary>
	int set_bucket = -1;

	/// <summary>
	/// Compared with the current sprite numbers of st05_headbucket joined in array order; for
	/// example, sprites 1, 0, 3, 2 give "1032", which is the layout BackBtnAction restores.
	/// </summary>
	public string answer_bucket = string.Empty;
	public GameObject st05_headbucket_dummy;
	public GameObject[] st05_headbucket;

	[SerializeField, Space (16f)] public St01_Input st05_input_01;
	public GameObject st05_input_obj_01;
	public GameObject[] st05_input_btns_01;
	/// <summary>
	/// Pending CheckInvoke_01 run, kept so that each new press can stop the old timer and restart
	/// the 0.5 s wait.
	/// </summary>
	IEnumerator invoke_check_01;

	public St08_Input st05_input_02;
	public GameObject st05_input_obj_02;
	public GameObject[] st05_input_btns_02;

	public GameObject event_obj;
	public TweenAlpha main_panel;
	public GameObject[] event_main;
	public UI_Fade event_fade;
	public GameObject event_nina;
	public GameObject nina_base;
	public GameObject[] nina_head;
	public GameObject[] nina_face;
	public GameObject[] nina_arm;
	public GameObject[] event_splash;

	protected override void Awake ()
	{
		base.Awake ();
		// Both fades are initialised with 0 before Start makes the tool bars visible and fades
		// them in.
		top_fade = ui.tool.top.obj.GetComponent<UI_Fade> ();
		bottom_fade = ui.tool.bottom.obj.GetComponent<UI_Fade> ();
		top_fade.Init (0f);
		bottom_fade.Init (0f);
	}

	protected override IEnumerator Start ()
	{
		// Base setup finishes first, then the screen fade runs, and only after that are the tool
		// bars shown. The two bar fades run in parallel and only the bottom one is awaited, so the
		// intro text appears once both one-second fades finish.
		yield return StartCoroutine (base.Start ());
		AudioController.PlayMusic ("bgm03");
		yield return StartCoroutine (ui.top_fade.FadeOut (2f, 1f));
		ui.tool.top.obj.SetActive (true);
		ui.tool.bottom.obj.SetActive (true);
		StartCoroutine (top_fade.FadeIn (1f, 0f));
		yield return StartCoroutine (bottom_fade.FadeIn (1f, 0f));
		ScreenActive (true);
		UpscreenShow ("TextUp", "upscreen");
		TextShow ("Intro", 0);
	}

	protected override void StageUpdate ()
	{
		base.StageUpdate ();
	}

	protected override void Gimmic (Transform obj3d = null, Transform obj2d = null)
	{
		base.Gimmic (obj3d, obj2d);
		string name3d = string.Empty;
		string name2d = string.Empty;
		if (obj3d != null) {
			name3d = obj3d.name;
			// Tapped objects are told apart only by their GameObject name, so renaming an object
			// in the scene silently disables its case.
			switch (name3d) {
			case "St05_Wood":
				GetWood ();
				break;
			case "St05_Flyer":
				GetFlyer ();
				break;
			case "Sc07_Bear":
				if (penguin_flg == 3) {
					StartCoroutine (ClearEvent ());
				} else if (penguin_flg >= 1) {
					UpscreenShow ("TextUp", "upscreen");
					TextShow ("Stage", 24);
				} else if (get_flyer == 0) {
					UpscreenShow ("TextUp", "upscreen");
					TextShow ("Stage", 0);
				} else {
					UpscreenShow ("TextUp", "upscreen");
					TextShow ("Stage", 2);
				}
				break;
			case "Sc06_Snowman":
				if (get_flyer < 2) {
					TextShow ("Stage", 4);
				} else if (get_flyer == 2) {
					get_flyer = 3;
					TextShow ("Event_01", 0);
				} else {
					TextShow ("Stage", 6);
				}
				break;
			case "St05_Use_Bucket":
				UseBucket ();
				break;
			case "St05_SnowSing":
				TextClose ();
				StartCoroutine (SnowSing ());
				break;
			case "Sc05_Snowman":
				// The dummy head bucket is activated only when ChangeBucket solves the puzzle, so
				// the snowman replays its song only after it is solved.
				if (st05_headbucket_dummy.activeSelf) {
					StartCoroutine (SnowSing ());
				}
				break;
			case "St05_Penguin_01":
				UseFlower ();
				break;
			case "St05_Fox":
				TextShow ("Stage", 18);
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

	public override void TapBtnAction ()
	{
		base.TapBtnAction ();
		// text_gimmic is the tag carried by the dialog line just tapped, and it triggers stage
		// actions partway through a conversation.
		switch (ui.text.text_gimmic) {
		case "get_bucket":
			get_flyer = 4;
			StartCoroutine (OpenBucket ());
			break;
		case "show_flower":
			st05_flower.SetActive (true);
			break;
		case "get_flower":
			penguin_flg = 1;
			st05_penguin [0].SetActive (true);
			st05_flower.SetActive (false);
			GetFlower ();
			break;
		case "faceX":
			st05_bear_arm_01 [0].SetActive (false);
			st05_bear_arm_01 [1].SetActive (true);
			st05_bear_arm_01 [2].SetActive (true);
			st05_bear_face_01 [0].SetActive (false);
			st05_bear_face_01 [2].SetActive (true);
			break;
		case "nina_arm":
			st05_nina_arm [0].SetActive (false);
			st05_nina_arm [1].SetActive (true);
			break;
		default:
			break;
		}
	}

	public override void BackBtnAction ()
	{
		base.BackBtnAction ();
		// The chain is else-if, so one back press advances at most one step: intro first, then
		// clear steps 1 to 3, each starting the next ending coroutine.
		if (intro_flg == 0) {
			intro_flg = 1;
		} else if (clear_flg == 1) {
			clear_flg = 2;
			StartCoroutine (KumaPunch ());
		} else if (clear_flg == 2) {
			clear_flg = 3;
			StartCoroutine (SpownPenguin ());
		} else if (clear_flg == 3) {
			clear_flg = 4;
			StartCoroutine (NextEvent ());
		}
		// If the head buckets are showing and the puzzle is unsolved, closing the dialog takes the
		// bucket back. The bucket is re-enabled for use, the head buckets are hidden and returned
		// as an item, and their sprites are reset to 1, 0, 3, 2.
		if (st05_headbucket [0].activeSelf && set_bucket != 100) {
			st05_use_bucket.SetActive (true);
			ReGetBucket ();
			st05_headbucket [0].GetComponent<SpriteController> ().ChangeNum (1);
			st05_headbucket [1].GetComponent<SpriteController> ().ChangeNum (0);
			st05_headbucket [2].GetComponent<SpriteController> ().ChangeNum (3);
			st05_headbucket [3].GetComponent<SpriteController> ().ChangeNum (2);
		}
	}

	public override void LocationEvent (int screen_num)
	{
		base.LocationEvent (screen_num);
		switch (screen_num) {
		default:
			break;
		}
	}

	public void GetWood ()
	{
		st05_wood.SetActive (false);
		ItemGet ("item_wood_01", true);
		UpscreenClose ();
		UpscreenShow ("item_wood_01", "item");
		TextShow ("Item", 0);
	}

	public void GetFlyer ()
	{
		// Setting 2 here lets the next snowman tap start Event_01.
		get_flyer = 2;
		st05_flyer.SetActive (false);
		ItemGet ("item_flyer_01", true);
		UpscreenClose ();
		UpscreenShow ("item_flyer_01", "item");
		TextShow ("ItemEvent", 0);
	}

	public void GetBucket ()
	{
		st05_bucket [0].SetActive (false);
		st05_bucket [1].SetActive (false);
		ItemGet ("item_bucket_01", true);
		UpscreenClose ();
		UpscreenShow ("item_bucket_01", "item");
		TextShow ("Event_01", 10);
	}

	public void ReGetBucket ()
	{
		for (int i = 0; i < st05_headbucket.Length; i++) {
			st05_headbucket [i].SetActive (false);
		}
		// All head buckets are hidden before the item is returned, so the puzzle cannot be touched
		// while the bucket is back in the inventory.
		ItemGet ("item_bucket_01", false);
	}

	public void GetFlower ()
	{
		ItemGet ("item_flower_03", true);
		UpscreenChange ("item_flower_03", "upscreen");
	}

	public void UseBucket ()
	{
		// The bucket must be in the inventory. Using it hides the use point and shows every head
		// bucket, which enables the ChangeBucket puzzle.
		if (item.item_state.Contains ("item_bucket_01")) {
			AudioController.Play ("bucket_01");
			ItemUse ("item_bucket_01");
			st05_use_bucket.SetActive (false);
			for (int i = 0; i < st05_headbucket.Length; i++) {
				st05_headbucket [i].SetActive (true);
			}
			TextShow ("Stage", 10);
		} else {
			TextShow ("Stage", 8);
		}
	}

	public void UseFlower ()
	{
		if (penguin_flg == 1) {
			penguin_flg = 2;
			UpscreenShow ("TextUp", "upscreen");
			TextShow ("Event_03", 0);
		} else if (item.item_state.Contains ("item_flower_03")) {
			penguin_flg = 3;
			ItemUse ("item_flower_03");
			UpscreenShow ("TextUp", "upscreen");
			TextShow ("Event_03", 10);
		} else if (penguin_flg == 2) {
			UpscreenShow ("TextUp", "upscreen");
			TextShow ("Stage", 20);
		} else if (penguin_flg == 3) {
			UpscreenShow ("TextUp", "upscreen");
			TextShow ("Stage", 22);
		}
	}

	public void InputAction01 (int num)
	{
		StartCoroutine (InputEvent01 (num));
	}

	public void InputClear01 ()
	{
		// The limiters set in InputEvent01 are released, and the pad colliders stay disabled so
		// the solved lock cannot be entered again.
		btn.top_limiter = false;
		btn.bottom_limiter = false;
		for (int i = 0; i < st05_input_btns_01.Length; i++) {
			st05_input_btns_01 [i].GetComponent<Collider> ().enabled = false;
		}
		StartCoroutine (OpenLockBox ());
	}

	public void InputFaild01 ()
	{
		// A failed check only releases the limiters, so the player can try again.
		btn.top_limiter = false;
		btn.bottom_limiter = false;
	}


	IEnumerator InputEvent01 (int num)
	{
		AudioController.Play ("input_01");
		// Colliders are disabled for the 0.1 s press flash, and the pressed button's sprite stays
		// visible as a highlight until the flash ends.
		for (int i = 0; i < st05_input_btns_01.Length; i++) {
			st05_input_btns_01 [i].GetComponent<Collider> ().enabled = false;
		}
		st05_input_btns_01 [num].GetComponent<SpriteRenderer> ().enabled = true;
		// Restarting the timer means ToggleCheck runs only 0.5 s after the last press, so a quick
		// sequence is judged once as a whole.
		if (invoke_check_01 != null) {
			StopCoroutine (invoke_check_01);
		}
		invoke_check_01 = null;
		invoke_check_01 = CheckInvoke_01 ();
		// The limiters stay set while input is pending and are cleared by InputClear01 or
		// InputFaild01.
		btn.top_limiter = true;
		btn.bottom_limiter = true;
		st05_input_01.ToggleInput (num);
		StartCoroutine (invoke_check_01);
		yield return new WaitForSeconds (0.1f);
		st05_input_btns_01 [num].GetComponent<SpriteRenderer> ().enabled = false;
		for (int i = 0; i < st05_input_btns_01.Length; i++) {
			st05_input_btns_01 [i].GetComponent<Collider> ().enabled = true;
		}
	}

	IEnumerator CheckInvoke_01 ()
	{
		yield return new WaitForSeconds (0.5f);
		st05_input_01.ToggleCheck ();
	}

	public void InputAction02 (int num)
	{
		if (item.item_state.Contains ("item_wood_01")) {
			TextClose ();
			StartCoroutine (InputEvent02 (num));
		} else {
			TextShow ("Stage", 14);
		}
	}

	public void InputClear02 ()
	{
		StartCoroutine (ShowFox ());
	}

	public void InputFaild02 ()
	{
		TextShow ("Stage", 16);
		// After the failure line, the keypad is reset so the sequence starts over.
		st05_input_02.TenkeyReset ();
	}

	IEnumerator InputEvent02 (int num)
	{
		// Keys 0 to 3 each play their own ice sound; any other key plays nothing but is still
		// entered.
		switch (num) {
		case 0:
			AudioController.Play ("ice_03");
			break;
		case 1:
			AudioController.Play ("ice_01");
			break;
		case 2:
			AudioController.Play ("ice_04");
			break;
		case 3:
			AudioController.Play ("ice_02");
			break;
		default:
			break;
		}
		EventMode (true);
		// The key colliders are blocked for the 1 s hint animation, and the digit is passed to
		// TenkeyInput only afterwards, so clear or fail cannot start mid-animation.
		for (int i = 0; i < st05_hint_note_02.Length; i++) {
			st05_input_btns_02 [i].GetComponent<Collider> ().enabled = false;
		}
		// Each tween is reset before PlayForward so it replays from the start on every press.
		st05_hint_02 [num].GetComponent<TweenAlpha> ().ResetToBeginning ();
		st05_hint_note_02 [num].GetComponent<TweenAlpha> ().ResetToBeginning ();
		st05_hint_02 [num].GetComponent<TweenAlpha> ().PlayForward ();
		st05_hint_note_02 [num].GetComponent<TweenAlpha> ().PlayForward ();
		yield return new WaitForSeconds (1f);
		for (int i = 0; i < st05_hint_note_02.Length; i++) {
			st05_input_btns_02 [i].GetComponent<Collider> ().enabled = true;
		}
		EventMode (false);
		st05_input_02.TenkeyInput (num);
	}

	public override void FaceChange (int num)
	{
		base.FaceChange (num);
		switch (ui.chara.name_labels.text) {
		case "コン":
			// Only the speaker label "コン" drives the fox faces. Indexes past the array are
			// ignored, and otherwise exactly one face is left active.
			if (st05_fox_face.Length >= (num + 1)) {
				for (int i = 0; i < st05_fox_face.Length; i++) {
					st05_fox_face [i].SetActive (false);
				}
				st05_fox_face [num].SetActive (true);
			}
			break;
		default:
			break;
		}
	}

	public override void FaceArmReset ()
	{
		base.FaceArmReset ();
		for (int i = 0; i < st05_fox_face.Length; i++) {
			st05_fox_face [i].SetActive (false);
		}
		// Face 0 is the fox's resting face.
		st05_fox_face [0].SetActive (true);
	}

	public void ChangeBucket (int num)
	{
		// Swapping takes two taps. For example, tapping bucket 2 stores 2 and greys it; tapping
		// bucket 0 then swaps the sprite numbers of 0 and 2 and un-greys all buckets. Tapping the
		// same bucket twice swaps it with itself and only clears the selection.
		if (set_bucket == -1) {
			AudioController.Play ("input_02");
			set_bucket = num;
			st05_headbucket [num].GetComponent<SpriteRenderer> ().color = new Color (0.5f, 0.5f, 0.5f);
		} else {
			AudioController.Play ("bucket_01");
			SpriteController set_spr = st05_headbucket [set_bucket].GetComponent<SpriteController> ();
			SpriteController num_spr = st05_headbucket [num].GetComponent<SpriteController> ();
			int set_spr_num = set_spr.GetNowSpriteNum ();
			string answer_change = string.Empty;
			set_spr.ChangeNum (num_spr.GetNowSpriteNum ());
			num_spr.ChangeNum (set_spr_num);
			for (int i = 0; i < st05_headbucket.Length; i++) {
				answer_change += string.Empty + st05_headbucket [i].GetComponent<SpriteController> ().GetNowSpriteNum ();
				st05_headbucket [i].GetComponent<SpriteRenderer> ().color = Color.white;
			}
			// On a match, set_bucket is set to 100, the buckets' colliders are disabled and the
			// song plays. Otherwise the selection resets to -1 for the next swap.
			if (answer_change == answer_bucket) {
				set_bucket = 100;
				st05_headbucket_dummy.SetActive (true);
				for (int i = 0; i < st05_headbucket.Length; i++) {
					st05_headbucket [i].GetComponent<Collider> ().enabled = false;
				}
				st05_snow_sing.SetActive (true);
				StartCoroutine (SnowSing ());
			} else {
				set_bucket = -1;
			}
		}
	}

	IEnumerator OpenLockBox ()
	{
		AudioController.Play ("unlock_01");
		EventMode (true);
		yield return new WaitForSeconds (1f);
		EventMode (false);
		UpscreenClose ();
		UpscreenShow ("Sc07_Box", "upscreen");
		TextShow ("Common_01", 0);
		st05_input_obj_01.SetActive (false);
		// Enabling this collider is what lets the opened box be tapped next.
		up_screen.sc07_box_open [1].GetComponent<Collider> ().enabled = true;
	}

	IEnumerator OpenBucket ()
	{
		EventMode (true);
		item.ItemBtnActive (true);
		UpscreenClose ();
		UpscreenShow ("St05_HeadSnowMan", "upscreen");
		yield return new WaitForSeconds (1f);
		// The two bucket objects are swapped before GetBucket hides them both and gives the item.
		st05_bucket [0].SetActive (false);
		st05_bucket [1].SetActive (true);
		AudioController.Play ("bucket_01");
		yield return new WaitForSeconds (1f);
		EventMode (false);
		GetBucket ();
	}

	IEnumerator SnowSing ()
	{
		EventMode (true);
		yield return new WaitForSeconds (0.5f);
		// Each mouth tween is paired by index with st05_hint and st05_hint_note, one per second.
		// Only the first four steps have a sound.
		for (int i = 0; i < st05_snow_mouth.Length; i++) {
			switch (i) {
			case 0:
				AudioController.Play ("snowman_01");
				break;
			case 1:
				AudioController.Play ("snowman_02");
				break;
			case 2:
				AudioController.Play ("snowman_03");
				break;
			case 3:
				AudioController.Play ("snowman_04");
				break;
			default:
				break;
			}
			st05_snow_mouth [i].ResetToBeginning ();
			st05_hint [i].ResetToBeginning ();
			st05_hint_note [i].ResetToBeginning ();
			st05_snow_mouth [i].PlayForward ();
			st05_hint [i].PlayForward ();
			st05_hint_note [i].PlayForward ();
			yield return new WaitForSeconds (1f);
		}
		EventMode (false);
		// The line is shown after the song ends, so it appears once EventMode(false) has run.
		if (listening_sing == 0) {
			listening_sing = 1;
			TextShow ("Stage", 12);
		}
	}

	IEnumerator ShowFox ()
	{
		// The keypad is hidden at once, and the fox appears after the location change and a short
		// delay.
		st05_input_obj_02.SetActive (false);
		EventMode (true);
		yield return new WaitForSeconds (1f);
		UpscreenClose ();
		UpscreenShow ("Sc05_FoxHouse", "upscreen");
		yield return new WaitForSeconds (0.5f);
		AudioController.Play ("btn_move_long");
		st05_fox.SetActive (true);
		yield return new WaitForSeconds (2f);
		EventMode (false);
		TextShow ("Event_02", 0);
	}

	IEnumerator ClearEvent ()
	{
		item.ItemBtnActive (true);
		ui.tool.action.obj.SetActive (true);
		// clear_flg 1 arms BackBtnAction, so closing the Clear 0 line starts KumaPunch.
		clear_flg = 1;
		UpscreenClose ();
		btn.top_limiter = true;
		btn.bottom_limiter = true;
		ScreenActive (false);
		StartCoroutine (top_fade.FadeOut (2f, 1f));
		yield return StartCoroutine (bottom_fade.FadeOut (2f, 1f));
		// The bottom limiter is released after the bars fade out, but the top limiter stays set
		// during the ending. The instant bottom fade-in then restores that bar.
		btn.bottom_limiter = false;
		yield return StartCoroutine (bottom_fade.FadeIn (0.01f, 0f));
		ScreenActive (true);
		UpscreenShow ("TextUp", "upscreen");
		TextShow ("Clear", 0);
		for (int i = 0; i < screen.sc07_bear_face.Length; i++) {
			screen.sc07_bear_face [i].SetActive (false);
		}
		// Face 4 is the bear's face for the clear scene.
		screen.sc07_bear_face [4].SetActive (true);
	}

	IEnumerator KumaPunch ()
	{
		st05_bear.SetActive (true);
		st05_penguin [0].SetActive (false);
		st05_penguin [1].SetActive (true);
		EventMode (true);
		// The view moves to location 5, and EventMode is set again afterwards because the fade may
		// have reset it.
		yield return StartCoroutine (LocationFade (5, 1f));
		EventMode (true);
		yield return new WaitForSeconds (1f);
		st05_bear.SetActive (false);
		st05_bear_02 [0].SetActive (true);
		AudioController.Play ("punchi_01");
		yield return new WaitForSeconds (0.5f);
		// The animation is timed in steps: the punch sprite and sound, then the ice breaking and
		// splashing, then the bear and the character named nina are shown with the Clear 10 line.
		st05_bear_02 [1].GetComponent<TweenAlpha> ().PlayForward ();
		yield return new WaitForSeconds (1f);
		st05_bigice [0].SetActive (false);
		st05_bigice [1].SetActive (true);
		AudioController.Play ("splash_02");
		yield return new WaitForSeconds (1.5f);
		st05_bigice [2].SetActive (true);
		st05_bigice [1].GetComponent<TweenAlpha> ().PlayForward ();
		st05_bigice [2].GetComponent<TweenAlpha> ().PlayForward ();
		yield return new WaitForSeconds (1f);
		EventMode (false);
		st05_bear.SetActive (true);
		st05_bear_02 [0].SetActive (false);
		st05_nina.SetActive (true);
		UpscreenShow ("TextUp", "upscreen");
		TextShow ("Clear", 10);
	}

	IEnumerator SpownPenguin ()
	{
		EventMode (true);
		yield return new WaitForSeconds (0.5f);
		// The penguin appears, and 2 s later the splash and swimming objects appear together,
		// followed by the Clear 20 line.
		st05_penguin [2].SetActive (true);
		AudioController.Play ("whistle_01");
		yield return new WaitForSeconds (2f);
		AudioController.Play ("splash_01");
		st05_splash [0].SetActive (true);
		st05_splash [1].SetActive (true);
		st05_penguin_swim [0].SetActive (true);
		st05_penguin_swim [1].SetActive (true);
		yield return new WaitForSeconds (1f);
		EventMode (false);
		UpscreenShow ("TextUp", "upscreen");
		TextShow ("Clear", 20);
	}

	IEnumerator NextEvent ()
	{
		// Ads are turned off before the final cutscene.
		ads_limiter = false;
		AdsBanner (false);
		EventMode (true);
		AudioController.StopMusic (2f);
		// The mid fade-in is awaited before the top fade, so the scene is covered before the event
		// objects are enabled.
		yield return StartCoroutine (ui.mid_fade.FadeIn (1f, 0f));
		yield return StartCoroutine (ui.top_fade.FadeIn (2f, 0f));
		event_obj.SetActive (true);
		event_splash [0].GetComponent<TweenAlpha> ().PlayForward ();
		event_splash [1].GetComponent<TweenAlpha> ().PlayForward ();

		yield return new WaitForSeconds (1f);
		AudioController.PlayMusic ("bgm05");
		yield return StartCoroutine (ui.top_fade.FadeOut (1f, 1f));

		yield return new WaitForSeconds (3f);
		// Head and arm tweens play forward and later reverse while the face tweens play forward.
		nina_head [0].GetComponent<TweenAlpha> ().PlayForward ();
		nina_head [1].GetComponent<TweenAlpha> ().PlayForward ();
		nina_arm [0].GetComponent<TweenAlpha> ().PlayForward ();
		nina_arm [1].GetComponent<TweenAlpha> ().PlayForward ();
		yield return new WaitForSeconds (2f);
		nina_head [0].GetComponent<TweenAlpha> ().PlayReverse ();
		nina_head [1].GetComponent<TweenAlpha> ().PlayReverse ();
		nina_arm [0].GetComponent<TweenAlpha> ().PlayReverse ();
		nina_arm [1].GetComponent<TweenAlpha> ().PlayReverse ();
		nina_face [0].GetComponent<TweenAlpha> ().PlayForward ();
		nina_face [1].GetComponent<TweenAlpha> ().PlayForward ();

		yield return new WaitForSeconds (2f);
		yield return StartCoroutine (event_fade.FadeIn (2f, 0f));
		yield return new WaitForSeconds (0.1f);
		main_panel.gameObject.SetActive (false);
		yield return new WaitForSeconds (0.1f);
		// The main panel is hidden before StageClear starts, and StageClear is not awaited because
		// it is the coroutine's last step.
		StartCoroutine (StageClear ());
	}
}
