/*
 * Runs one puzzle stage on top of GameManager. Gimmic routes taps on scene objects, by object
 * name, to item pickups, item uses and scene changes, and TapBtnAction and BackBtnAction start
 * follow-up coroutines. Progress lives in see_box and octopus_flg here and in intro_flg and
 * clear_flg from the base class, so steps must happen in order: the box must be seen before the
 * octopus takes it, the octopus must change before the float shows, and clear_flg steps 1, 2, 3
 * over back presses. InputAction01 feeds presses into a St07_Input_01 lock, and InputClear01 and
 * InputFaild01 handle a right or wrong code.
 */
using System.Collections;
using DG.Tweening;
using MiniJSON;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class Manager07 : GameManager {
	
	//------------------------------------------ con-07_sea
	UI_Fade top_fade;
	UI_Fade bottom_fade;
	
	public GameObject[] st07_sand_hole;
	public GameObject[] st07_set_stone;

	public GameObject st07_lock;	//完成
	public GameObject st07_kira;	//完成
	public GameObject sc09_ukiwa;
	public GameObject st07_dolphin;	//完成

	/// <summary>
	/// Box progress: 0 until the closed box is first opened, 1 once its hint text has shown, 2
	/// after UseBox hands the box over. UseBox only accepts the box at 1.
	/// </summary>
	int see_box;
	/// <summary>
	/// Octopus progress: 0 before the first talk, 1 after its intro text, 2 after the box is handed
	/// over, 3 once ChengeOctopus runs. FaceChange picks the second face set at 3.
	/// </summary>
	int octopus_flg;

	//--------------------アイテム環境
	public GameObject st07_items;	//St07_SandItems
	public GameObject st07_ukiwa;
	public GameObject st07_goggles;
	public GameObject st07_map;	//St07_Map

	//------------------------------------------ con-07_box
	public GameObject st07_box;
	/// <summary>
	/// Index 0 is the open view and index 1 the closed view. St07_Box_Open always sets them
	/// opposite, and BackBtnAction reads index 0 to tell whether the box is open.
	/// </summary>
	public GameObject [] st07_box_open;

	//------------------------------------------ con-07_input
	public St07_Input_01 st07_input;
	public GameObject st07_input_obj;
	public GameObject[] st07_input_btns;
	
	/// <summary>
	/// The pending delayed check from the latest lock press, kept so the next press can stop it
	/// before it fires.
	/// </summary>
	IEnumerator invoke_check;


//__________________________________________________________________________________________


	protected override void Awake() {
		base.Awake();	//main awakeを先に起動させる

		//top_fade get
		top_fade = ui.tool.top.obj.GetComponent<UI_Fade>();
		//bottom_fade get
		bottom_fade = ui.tool.bottom.obj.GetComponent<UI_Fade>();
		//fade init
		top_fade.Init();
		// Both fades are set up here so that Start can fade them in after the base start finishes.
		bottom_fade.Init();
	}

	//start_bo_es 全シーン共通の初期処理があるので一部上書きOK
	protected override IEnumerator Start () {
		yield return StartCoroutine (base.Start ());	//スーパークラスから呼び出す

		AudioController.PlayMusic ("bgm04");
		yield return StartCoroutine (ui.top_fade.FadeOut());
		ui.tool.top.obj.SetActive (true);
		ui.tool.bottom.obj.SetActive (true);
		// The top fade runs alongside without being awaited, and only the bottom fade holds back
		// ScreenActive.
		StartCoroutine (top_fade.FadeIn ());
		yield return StartCoroutine (bottom_fade.FadeIn ());
		ScreenActive (true);
		UpscreenShow ("TextUp", "upscreen");
		TextShow ("Intro", 0);
	}

	//------------------------------------------------------------------------------------------ Update

	/*
	 * basehpで共通処理なので基本オーバーライドはしないでください
	 * この関数はいくらあっても問題ないみたいです
	 */
	protected override void StageUpdate () {
		base.StageUpdate ();	//スーパークラスから呼び出す
	}

	/*
	 * ギミックの設定を行う関数です
	 * clickなどbase記述済みのものはスーパークラスから実行
	 * sc〇〇_もしくはst〇〇_のみStage〇からオーバーライドしてください
	 */
	protected override void Gimmic(Transform obj3d = null , Transform obj2d = null ) {
		//親の処理
		base.Gimmic(obj3d,obj2d);//スーパークラスから呼び出す

		//ここから下にギミックの設定を記述します
		string tmp_gimmic_name = string.Empty;
		string tmp_gimmic_name2 = string.Empty;

//~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~ 3D
		if (obj3d != null) {
			// Dispatch is by the tapped object's name, so renaming a scene object silently drops
			// it to the default case.
			tmp_gimmic_name = obj3d.name;
			switch( tmp_gimmic_name ) {

			//~~~~~~~~~~~~~~~~~~~~~~~~~~~~~ 共通

			case "St07_Box_Open":
				St07_Box_Open (false);
				break;

			// Tapping the closed view opens it. Only the first opening sets see_box to 1 and shows
			// the hint, which UseBox later requires.
			case "St07_Box_Close":
				TextClose ();
				St07_Box_Open (true);
				if (see_box == 0) {
					see_box = 1;	//サンタからかめにアイテムがある
					TextShow ("Stage", 10);
				}
				break;

			case "Sc08_Santa":
				UpscreenShow ("TextUp", "upscreen");
				TextShow ("Stage", 0);
				break;

//~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~ 2D

			case "St07_SandHole_00":
				AudioController.Play ("dig_01");
				st07_sand_hole [0].SetActive (false);
				st07_sand_hole [1].SetActive (true);
				break;

			case "St07_SandHole_01":
				AudioController.Play ("dig_01");
				st07_sand_hole [1].SetActive (false);
				st07_sand_hole [2].SetActive (true);
				break;

			case "St07_SandHole_02":
				AudioController.Play ("dig_01");
				st07_sand_hole [2].SetActive (false);
				st07_sand_hole [3].SetActive (true);
				st07_sand_hole [4].SetActive (true);
				break;

			case "St07_Items":
				GetItems ();
				//アイテム___カードなど
				break;

			case "St07_Box":
				GetBox ();
				break;

			case "Sc08_Set_Stone":
				UseStar ();
				//鍵を開ける
				break;

			case "St07_Map":
				GetMap ();
				break;

			case "St07_Kira":
				UseGoggles ();
				break;

			case "Sc09_Octopus_01":
				// The first tap only starts the octopus dialogue. Later taps try to hand over the
				// box through UseBox.
				if( octopus_flg == 0) {
					octopus_flg = 1;
					UpscreenShow ("TextUp", "upscreen");
					TextShow ("Event_01", 0);
				} else {
					UseBox ();
				}
				break;

			case "Sc09_Octopus_02":
				UseUkiwa ();
				break;

			case "Sc08_Tonakai_02":
				TextShow ("Stage", 4);
				break;

			case "St07_Ukiwa":
				GetUkiwa_01 ();
				break;

			case "Sc09_Dolphin":
				UseUkiwa02 ();
				break;

			case "St07_Input":
				TextClose ();
				break;

			default:
				break;
			}
		}

		//2dの調整
		if (obj2d != null) {
			tmp_gimmic_name2 = obj2d.name;
			switch( tmp_gimmic_name2 ) {
			default:
				break;
			}
		}
	}

	//テキストbtn用アクション
	public override void TapBtnAction() {
		base.TapBtnAction ();

		// text_gimmic is the action tag of the text just tapped through. An unknown tag does
		// nothing here.
		switch (ui.text.text_gimmic) {
		case "change_octpus":
			StartCoroutine (ChengeOctopus ());
			break;
		case "pump_ukiwa":
			StartCoroutine (PumpUkiwa ());
			break;

		case "change_dolphin":
			// Swaps the stage dolphin for the screen dolphin.
			st07_dolphin.SetActive (false);
			screen.sc08_dolphin.SetActive (true);
			break;


		default:
			break;
		}
	}

	//バックボタン用アクション
	public override void BackBtnAction () {
		base.BackBtnAction ();

		//前シーンから戻ってきたとき
		//ギミックが完了した時とかに1の状態にして戻るボタンで確認用テキストが出ないようにする
		if (intro_flg == 0) {
			intro_flg = 1;
			StartCoroutine (IntroEvent ());
		} else if (clear_flg == 1) {
			clear_flg = 2;
			StartCoroutine (ClearEvent_02 ());
		} else if (clear_flg == 2) {
			//イベントについてではない時は無視する
			clear_flg = 3;	//重複して動かないようにする
			StartCoroutine (StageClear ());
		}

		// An open box is closed silently on back, so the closed view is showing again.
		if (st07_box_open [0].activeSelf) {
			St07_Box_Open (false, false);
		}
	}


	//シーン遷移ボタン用アクション
	public override void LocationEvent (int screen_num) {
		base.LocationEvent (screen_num);

		//ここから下に追加のアクションを記入
		switch (screen_num) {
		default:
			break;
		}

	}



	//-----------------------------------------------------------------------------------------

	/*
	 * ここから下にステージ個別の関数を記入
	 */

	public void GetItems () {
		st07_items.SetActive (false);
		ItemGet ("item_star_01");
		ItemGet ("item_shell_02");
		UpscreenClose ();
		UpscreenShow ("St07_Get_Items", "item");
		TextShow ("Item", 0);	//アイテム入手
	}

	public void GetMap () {
		st07_kira.SetActive (true);
		st07_map.SetActive (false);
		st07_goggles.SetActive (false);
		ItemGet ("item_map_01", false);
		ItemGet ("item_goggles_01");
		UpscreenClose ();
		UpscreenShow ("Sc08_House", "item");
		UpscreenShow ("Sc08_Cabinet", "item");
		UpscreenShow ("St07_Get_Items2", "item");
		TextShow ("Item", 2);	//アイテム入手
	}

	public void GetBox () {
		st07_box.SetActive (false);
		st07_kira.SetActive (false);
		// The goggles and the map are used up here in exchange for the box.
		ItemUse ("item_goggles_01");
		ItemUse ("item_map_01");
		ItemGet ("item_box_03");
		UpscreenClose ();
		UpscreenShow ("item_box_03", "item");
		TextShow ("Item", 6);	//アイテム入手
	}

	public void GetUkiwa_01 () {
		// Both float pickups hide the same st07_ukiwa object, which ChengeOctopus shows again.
		st07_ukiwa.SetActive (false);
		ItemGet ("item_ukiwa_01");
		UpscreenClose ();
		UpscreenShow ("item_ukiwa_01","item");
		TextShow ("Item", 8);	//アイテム入手
	}

	public void GetUkiwa_02 () {
		st07_ukiwa.SetActive (false);
		ItemGet ("item_ukiwa_02");
		UpscreenClose ();
		UpscreenShow ("item_ukiwa_02","item");
		TextShow ("Item", 10);	//アイテム入手
	}

	public void UseStar () {
		// Without the star only a message shows, and the lock stays as it is.
		if (item.item_state.Contains ("item_star_01")) {
			ItemUse ("item_star_01");
			StartCoroutine (OpenLockDrawer ());
		} else {
			TextShow ("Common_01", 4);
		}
	}

	public void UseGoggles () {
		if (item.item_state.Contains ("item_goggles_01")) {
			UpscreenShow ("St07_Sea", "upscreen");
			TextShow ("Stage", 6);
		} else {
			UpscreenShow ("TextUp", "upscreen");
			TextShow ("Stage", 8);
		}
	}

	public void UseBox () {
		// Both checks are needed. Holding the box is not enough if its hint was never seen
		// (see_box 0), and see_box 2 blocks a second handover.
		if (item.item_state.Contains ("item_box_03") && see_box == 1) {
			see_box = 2;
			octopus_flg = 2;
			ItemUse ("item_box_03");
			UpscreenShow ("TextUp", "upscreen");
			TextShow ("Event_01", 10);
		} else {
			UpscreenShow ("TextUp", "upscreen");
			TextShow ("Stage", 12);
		}
	}

	public void UseUkiwa () {
		// Consuming item_ukiwa_01 leads into the Event_01 text.
		if (item.item_state.Contains ("item_ukiwa_01")) {
			ItemUse ("item_ukiwa_01");
			UpscreenShow ("TextUp", "upscreen");
			TextShow ("Event_01", 20);
		} else {
			UpscreenShow ("TextUp", "upscreen");
			TextShow ("Stage", 14);
		}

	}

	public void UseUkiwa02 () {
		// Handing over the second float is the last step and starts the clear sequence.
		if (item.item_state.Contains ("item_ukiwa_02")) {
			ItemUse ("item_ukiwa_02");
			StartCoroutine (ClearEvent ());
		} else {
			UpscreenShow ("TextUp", "upscreen");
			TextShow ("Stage", 2);
		}

	}

	//------------------------------ input_01
	public void InputAction01 (int num) {
		StartCoroutine (InputEvent01 (num));
	}

	//数字が合っている
	public void InputClear01 () {
		// Releases the limiters set in InputEvent01.
		btn.top_limiter = false;
		btn.bottom_limiter = false;

		//入力を出来ないようにする
		for (int i = 0; i < st07_input_btns.Length; i++) {
			st07_input_btns [i].GetComponent<Collider> ().enabled = false;
		}

		StartCoroutine (OpenLockBox ());
	}

	//数字が違う
	public void InputFaild01 () {
		// A wrong code only releases the limiters, and the buttons stay usable.
		btn.top_limiter = false;
		btn.bottom_limiter = false;
	}

	//__________

	private IEnumerator InputEvent01 (int num) {

		AudioController.Play ("input_02");

		//入力を出来ないようにする
		for (int i = 0; i < st07_input_btns.Length; i++) {
			st07_input_btns [i].GetComponent<Collider> ().enabled = false;
		}
		//クリックストップ
		st07_input_btns [num].GetComponent<SpriteRenderer> ().enabled = false;

		//invoke_check stop
		if (invoke_check != null) {
			StopCoroutine (invoke_check);
		}
		invoke_check = null;
		//invoke_check set .5 -> callback ToggleCheck
		invoke_check = CheckInvoke_01 ();

		// These stay set until InputClear01 or InputFaild01 clears them.
		btn.top_limiter = true;
		btn.bottom_limiter = true;

		// num serves both as the button index here and as the lock's input index, so
		// st07_input_btns and the lock's inputs must line up one to one.
		st07_input.ToggleInput (num);
		StartCoroutine (invoke_check);

		yield return new WaitForSeconds (0.1f);

		st07_input_btns[num].GetComponent<SpriteRenderer> ().enabled = true;

		for (int i = 0; i < st07_input_btns.Length; i++) {
			st07_input_btns [i].GetComponent<Collider> ().enabled = true;
		}
	}

	//------.5 sec後にチェック外部から終了できるようにクラスにする
	private IEnumerator CheckInvoke_01 () {
		yield return new WaitForSeconds (0.5f);
		//チェック
		st07_input.ToggleCheck ();
	}

	public override void FaceChange (int num) {
		// The face set is chosen by the speaker name on the label. Names not listed leave every
		// face unchanged.
		switch (ui.chara.name_labels.text) {
		case "サンタ":
			// The length guard ignores out-of-range faces: with 3 faces, num 3 fails 3 >= 4 and
			// the current face stays.
			if (screen.sc08_santa_face.Length >= num + 1) {
				for (int i = 0; i < screen.sc08_santa_face.Length; i++) {
					screen.sc08_santa_face [i].SetActive (false);
				}
				screen.sc08_santa_face [num].SetActive (true);
			}
			break;
		
		case "トナカイ":
			//何も表示しない
			break;
		
		case "タコ美":
			// After ChengeOctopus has set octopus_flg to 3, the octopus speaks with the second
			// face set.
			if (octopus_flg == 3) {	
				if (screen.sc08_octopus_face_02.Length >= num + 1) {
					for (int i = 0; i < screen.sc08_octopus_face_02.Length; i++) {
						screen.sc08_octopus_face_02 [i].SetActive (false);
					}
					screen.sc08_octopus_face_02 [num].SetActive (true);
				}
			} else {
				if (screen.sc08_octopus_face.Length >= num + 1) {
					for (int i = 0; i < screen.sc08_octopus_face.Length; i++) {
						screen.sc08_octopus_face [i].SetActive (false);
					}
					screen.sc08_octopus_face [num].SetActive (true);
				}
			}
			break;
		
		case "ルカ":
			if (screen.sc08_dolphin_face.Length >= num + 1) {
				for (int i = 0; i < screen.sc08_dolphin_face.Length; i++) {
					screen.sc08_dolphin_face [i].SetActive (false);
				}
				screen.sc08_dolphin_face [num].SetActive (true);
			}
			break;
		
		default:
			break;
		}
	}

	public override void FaceArmReset () {
		// Each set is reset to face 0, and both arm sprites are shown. Every array here needs at
		// least one entry, and sc08_santa_arm needs two.
		for (int i = 0; i < screen.sc08_octopus_face.Length; i++) {
			screen.sc08_octopus_face [i].SetActive (false);
		}
		screen.sc08_octopus_face [0].SetActive (true);

		for (int i = 0; i < screen.sc08_santa_face.Length; i++) {
			screen.sc08_santa_face [i].SetActive (false);
		}
		screen.sc08_santa_face [0].SetActive (true);

		for (int i = 0; i < screen.sc08_octopus_face_02.Length; i++) {
			screen.sc08_octopus_face_02 [i].SetActive (false);
		}
		screen.sc08_octopus_face_02 [0].SetActive (true);

		for (int i = 0; i < screen.sc08_dolphin_face.Length; i++) {
			screen.sc08_dolphin_face [i].SetActive (false);
		}
		screen.sc08_dolphin_face [0].SetActive (true);

		for (int i = 0; i < screen.sc08_santa_arm.Length; i++) {
			screen.sc08_santa_arm [i].SetActive (false);
		}
		screen.sc08_santa_arm [0].SetActive (true);
		screen.sc08_santa_arm [1].SetActive (true);
	}

	public void St07_Box_Open (bool open, bool sound = true) {
		if (sound) {
			AudioController.Play ("open_03");
		}
		// The two views are always set opposite, so exactly one of them is active.
		st07_box_open [0].SetActive (open);
		st07_box_open [1].SetActive (!open);
	}

	//__________

	private IEnumerator IntroEvent () {
		// The intro text waits until the location fade has finished.
		yield return StartCoroutine (LocationFade (8));
		UpscreenShow ("TextUp", "upscreen");
		TextShow ("Intro", 10);
	}

	private IEnumerator OpenLockBox () {
		AudioController.Play ("unlock_01");
		// Input is blocked for the one second of the unlock sound.
		EventMode (true);
		yield return new WaitForSeconds (1.0f);
		EventMode (false);
		UpscreenClose ();
		UpscreenShow ("item_box_03", "upscreen");
		TextShow ("Common_01", 0);
		st07_input_obj.SetActive (false);
		// The closed box only becomes tappable, and so openable, once the code is solved.
		st07_box_open [1].GetComponent<Collider> ().enabled = true;
	}

	//フォームを外すだけ
	private IEnumerator OpenLockDrawer () {
		AudioController.Play ("unlock_01");
		EventMode (true);
		// Shows the stone in place and turns off its collider so it cannot be used again.
		st07_set_stone [0].SetActive (true);
		st07_set_stone [1].GetComponent<SpriteRenderer> ().enabled = true;
		st07_set_stone [1].GetComponent<Collider> ().enabled = false;
		yield return new WaitForSeconds (1.0f);
		EventMode (false);
		UpscreenClose ();
		UpscreenShow ("Sc08_House", "upscreen");
		UpscreenShow ("Sc08_Cabinet", "soundoff");
		TextShow ("Common_01", 0);
		st07_lock.SetActive (false);
		// The drawer becomes tappable only now that the lock is gone.
		up_screen.sc08_drawer_open [3].GetComponent<Collider> ().enabled = true;
	}

	private IEnumerator ChengeOctopus () {
		// The flag is set before the fade so that faces in the following dialogue use the changed
		// octopus.
		octopus_flg = 3;
		EventMode (true);
		yield return StartCoroutine (ui.mid_fade.FadeIn (1.0f, 0f));
		// The swap and the float's appearance happen while the mid fade covers the screen.
		screen.sc08_octopus.SetActive (false);
		screen.sc08_octopus_02.SetActive (true);
		st07_ukiwa.SetActive (true);
		AudioController.Play ("sewing_01");
		yield return new WaitForSeconds (1.0f);
		yield return StartCoroutine (ui.mid_fade.FadeOut (1.0f, 1f));
		EventMode (false);
		UpscreenClose ();
		UpscreenShow ("TextUp", "upscreen");
		TextShow ("Event_02", 0);
	}

	private IEnumerator PumpUkiwa () {
		EventMode (true);
		// Two pump strokes, each 0.5 s of sound, a 0.4 s fade-out and a 0.5 s pause, about 2 s in
		// all before the inflated float is given.
		AudioController.Play ("air_01");
		yield return new WaitForSeconds (0.5f);
		AudioController.Stop ("air_01", 0.4f);
		yield return new WaitForSeconds (0.5f);
		AudioController.Play ("air_01");
		yield return new WaitForSeconds (0.5f);
		AudioController.Stop ("air_01", 0.4f);
		yield return new WaitForSeconds (0.5f);
		EventMode (false);
		GetUkiwa_02 ();
	}

	private IEnumerator ClearEvent () {
		item.ItemBtnActive (true);
		ui.tool.action.obj.SetActive (true);
		// With clear_flg at 1, the next back press starts ClearEvent_02.
		clear_flg = 1;
		UpscreenClose ();
		btn.top_limiter = true;
		btn.bottom_limiter = true;
		// The screen is disabled and both halves fade out, blocking taps during the transition.
		ScreenActive (false);
		//徐々に暗くする
		StartCoroutine (top_fade.FadeOut ());
		yield return StartCoroutine (bottom_fade.FadeOut ());
		btn.bottom_limiter = false;	//botのみ一瞬丸だす
		yield return StartCoroutine (bottom_fade.FadeIn (0.01f));
		ScreenActive (true);
		sc09_ukiwa.SetActive (true);
		UpscreenShow ("TextUp", "upscreen");
		TextShow ("Clear", 0);
	}

	private IEnumerator ClearEvent_02 () {
		// BackBtnAction already set 2. The next back press then moves to 3 and starts StageClear.
		clear_flg = 2;
		EventMode (true);
		yield return StartCoroutine (ui.mid_fade.FadeIn (1.0f, 0f));
		screen.sc08_dolphin.SetActive (false);
		yield return new WaitForSeconds (1.0f);
		yield return StartCoroutine (ui.mid_fade.FadeOut (1.0f, 1f));
		// The splash plays after the fade lifts, and the dolphin shows at the same time.
		AudioController.Play ("splash_01");
		st07_dolphin.SetActive (true);
		yield return new WaitForSeconds (2.0f);
		EventMode (false);
		UpscreenShow ("TextUp", "upscreen");
		TextShow ("Clear", 10);
	}
}
