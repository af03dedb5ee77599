/*
 * Runs the second stage on top of GameManager as a chain of steps driven by flags. Gimmic reacts
 * to tapped 3D objects, and TapBtnAction reacts to the gimmick key of the current upper-screen
 * text. BackBtnAction reacts to taps on the text area, and LocationEvent reacts to arriving at a
 * screen. The int flags intro_flg, nuts_flg, usagi_flg and clear_flg carry progress between these
 * handlers, so most steps fire only once an earlier step has set the value they test. Coroutines
 * play the timed scenes, and the code-entry puzzle is handed to St02_Input after this class
 * animates each button press.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Manager02 : GameManager {
	// フェード
	UI_Fade top_fade, bottom_fade;

	// 背景
	public GameObject sc01_grass;						//	草

	//	ガジェット
	//----------------------------------------------------------------------------------------------------
	public GameObject st02_zou_leaf;					//	象の葉っぱ
	/// <summary>
	/// Two arm objects with tweens: TapBtnAction plays both forward on the up_momonga key, and
	/// BackBtnAction later disables both tweens.
	/// </summary>
	public GameObject[] st02_momonga_arm;			//	モモ助の下ろした腕
	public GameObject st02_lock;							//	鍵
	public GameObject st02_doorplate;					//	扉の表札
	public GameObject st02_flower;						//	お花
	public GameObject st02_arrow;							//	矢印

	//----------------------------------------------------------------------------------------------------
	//	フラグ
	//----------------------------------------------------------------------------------------------------
	int	nuts_flg;					//	木の実チェック用フラグ
	/// <summary>
	/// Stays 0 until SpownUsami sets 1. Tapping Sc03_Kangaru then sets 2 and starts ClearEvent_01,
	/// and the next text-area tap sets 3 and fades to screen 4.
	/// </summary>
	int	usagi_flg;				//	うさんぎ登場フラグ


	// アイテム
	//----------------------------------------------------------------------------------------------------
	[SerializeField]
	[Space(16)]
	public GameObject[] st02_nuts;				//	木の実
	[SerializeField]
	[Space(16)]
	public GameObject[] st02_zou;					//	象
	public GameObject[] st02_zou_face;		//	象の表情
	public GameObject[] st02_zou_arm;			//	象の腕
	public GameObject st02_usagi;					//	うさぎ
	/// <summary>
	/// SpownUsami shows element 0, and the bouquet step in TapBtnAction switches to element 1.
	/// </summary>
	public GameObject[] st02_usagi_dummy;	//	うさぎの偽装
	public GameObject[] st02_usagi_face;	//	うさぎの表情
	public GameObject[] st02_usagi_arm;		//	うさぎの腕

	[SerializeField]
	[Space(16)]
	public GameObject[] st02_open_hint;		//	お花のヒント
	[SerializeField]
	[Space(16)]
	public St02_Input st02_input;					//	象のヒント入力用スクリプト
	public GameObject st02_input_obj;			//	象のヒント入力ギミック
	/// <summary>
	/// InputEvent01 indexes these by the pressed number and CheckEvent uses element 3. Their
	/// colliders are always switched off and on together.
	/// </summary>
	public GameObject[] st02_input_btns;	//	象のヒント入力用ボタン

	IEnumerator invoke_check;


	// Use this for initialization
	protected override void Awake () {
		// 継承元のAwakeを呼ぶ
		base.Awake();

		// フェード取得
		top_fade = ui.tool.top.obj.GetComponent<UI_Fade>();
		bottom_fade = ui.tool.bottom.obj.GetComponent<UI_Fade>();

		top_fade.Init(0.0f);
		bottom_fade.Init(0.0f);
	}

	protected override IEnumerator Start() {
		// 継承元のStartを呼ぶ
		yield return StartCoroutine(base.Start());

		AudioController.PlayMusic("bgm02");

		// 最初は画面を黒くする
		yield return StartCoroutine(ui.top_fade.FadeOut(2.0f, 1.0f));

		// The tool objects are shown only after the full-screen fade-out finishes. Their own fades
		// then run together, and only the bottom one is awaited; both use the same 1.0f duration.
		ui.tool.top.obj.SetActive(true);
		ui.tool.bottom.obj.SetActive(true);

		StartCoroutine(top_fade.FadeIn(1.0f, 0.0f));
		yield return StartCoroutine(bottom_fade.FadeIn(1.0f, 0.0f));

		// Screen input and the intro text come only after both tool fades have finished.
		ScreenActive(true);
		UpscreenShow("TextUp", "upscreen");
		TextShow("Intro_01", 0);
	}

	// 各ステージのアップデート
	protected override void StageUpdate() {
		base.StageUpdate();
	}




	// 指定したギミックと演出
	protected override void Gimmic(Transform obj3d = null, Transform obj2d = null) {
		base.Gimmic(obj3d, obj2d);

		string	tap3d = string.Empty;		//	タップした3dオブジェクト名格納用
		string	tap2d = string.Empty;		//	タップした2dオブジェクト名格納用


		//	ギミック
		//------------------------------------------------------------
		//	3dチェック
		//------------------------------------------------------------
		if (obj3d != null) {
			tap3d = obj3d.name;

			// Dispatch is by exact GameObject name; names not listed fall to default and do
			// nothing.
			switch (tap3d) {
				//	花のヒント開く
				//--------------------------------------------------
				case "St02_Hint_Open":
					// Tapping the object named Open hides st02_open_hint[0] and shows [1], and the
					// Close case below does the reverse, because HintOpen's first argument sets
					// element 0.
					HintOpen(false, true);
					break;

				//	花のヒント表示
				//--------------------------------------------------
				case "St02_Hint_Close":
					HintOpen(true, true);
					break;

				//	木の実
				//--------------------------------------------------
				case "St02_Nuts_01":
					GetNuts01();
					break;

				//	木の実
				//--------------------------------------------------
				case "St02_Nuts_02":
					GetNuts02();
					break;

				//	木の実
				//--------------------------------------------------
				case "St02_Nuts_03":
					GetNuts03();
					break;

				//	象に使う
				//--------------------------------------------------
				case "St02_Zou_02":
					// UseNuts checks nuts_flg and the inventory itself, so tapping here too early
					// only shows a message.
					UseNuts();
					break;

				//	鍵がついてて開かない
				//--------------------------------------------------
				case "St02_Lock":
					TextShow("Stage", 2);
					break;

				//	兎がとおせんぼ中
				//--------------------------------------------------
				case "Sc03_Kangaru":
					// Only the value 1 set by SpownUsami starts the clear scene. Any other value,
					// including 2 or 3 after this step has run, just shows Stage text 4.
					if (usagi_flg == 1) {
						usagi_flg = 2;
						screen.sc03_zou.SetActive(true);
						StartCoroutine(ClearEvent_01());
					} else {
						UpscreenShow("TextUp", "upscreen");
						TextShow("Stage", 4);
					}
					break;

				//	うさみ
				//--------------------------------------------------
				case "St02_Usagi":
					TextShow("Stage", 6);
					break;

				//	無効
				//--------------------------------------------------
				default:
					break;
			}
		}

		//	2dチェック
		//------------------------------------------------------------
		if (obj2d != null) {
			tap2d = obj2d.name;

			switch (tap2d) {
				default:
					break;
			}
		}
	}

	//	アップスクリーン領域のタップ
	//------------------------------------------------------------
	public override void TapBtnAction() {
		base.TapBtnAction();

		// Keyed on the gimmick string of the current upper-screen text; unknown keys do nothing.
		switch (ui.text.text_gimmic) {
			case "up_momonga":
				st02_momonga_arm[0].GetComponent<TweenAlpha>().PlayForward();
				st02_momonga_arm[1].GetComponent<TweenAlpha>().PlayForward();
				UpscreenChange("St02_Zou_Head", "upscreen");
				break;
			case "get_bouquet":
				// Hides the sc03_zou object that the Sc03_Kangaru tap in Gimmic switched on, then
				// shows the bouquet.
				screen.sc03_zou.SetActive(false);
				GetBouquet();
				break;
			case "usagi":
				StartCoroutine(SpownUsami());
				break;
			case "bouquet":
				// Uses up the bouquet and swaps the rabbit visuals: face 0 to 1, arms to index 2
				// only, dummy 0 to 1. st02_usagi_arm therefore needs at least three elements.
				ItemUse("item_bouquet_01");
				st02_usagi_face[0].SetActive(false);
				st02_usagi_face[1].SetActive(true);
				st02_usagi_arm[0].SetActive(false);
				st02_usagi_arm[1].SetActive(false);
				st02_usagi_arm[2].SetActive(true);
				st02_usagi_dummy[0].SetActive(false);
				st02_usagi_dummy[1].SetActive(true);
				break;
			case "get_flower":
				GetFlower();
				break;
			case "flower_show":
				st02_flower.SetActive(true);
				break;
			case "mom_smile":
				UpscreenChange("item_flower_01", "upscreen");
				break;
			default:
				break;
		}
	}

	//	テキスト領域のタップ
	//------------------------------------------------------------
	public override void BackBtnAction() {
		base.BackBtnAction();

		//	オープニングフラグ処理
		//--------------------------------------------------
		if (intro_flg == 0) {
			intro_flg = 1;

			StartCoroutine(SpownZou());
		}

		else if (intro_flg == 1) {
			// Stops the arm tweens that TapBtnAction started for the up_momonga key.
			st02_momonga_arm[0].GetComponent<TweenAlpha>().enabled = false;
			st02_momonga_arm[1].GetComponent<TweenAlpha>().enabled = false;

			intro_flg = 2;
			st02_arrow.SetActive(true);
		}

		//	エンディングフラグ処理
		//--------------------------------------------------
		else if (clear_flg == 1) {
			clear_flg = 2;

			StartCoroutine(StageClear());
		}

		//	木の実
		//--------------------------------------------------
		if (nuts_flg == 4) {
			nuts_flg = 5;
			StartCoroutine(LocationFade(3, 0.6f));
		}


		//	花のレターヒントだけ開いている時は閉じる
		//--------------------------------------------------
		if (st02_open_hint[0].activeSelf) {
			// HintOpen(false) also shows st02_open_hint[1], the other half of the pair.
			HintOpen(false, false);
		}

		// うさぎ登場フラグ立てる
		if (usagi_flg == 2) {
			// Moving to 3 makes the fade to screen 4 fire once; that screen's LocationEvent starts
			// ClearEvent_02.
			usagi_flg = 3;
			screen.sc03_zou.SetActive(false);
			StartCoroutine(LocationFade(4, 1.0f));
		}
	}

	//	場所移動演出
	//------------------------------------------------------------
	public override void LocationEvent(int screen_num) {
		base.LocationEvent(screen_num);

		switch (screen_num) {
			case 1:
				// The right move button on screen 1 stays hidden until the nuts have been used,
				// that is while nuts_flg is below 4.
				if (nuts_flg < 4) ui.tool.move.btn_right.SetActive(false);
				break;

			//	象にヒントもらったあとの処理
			//--------------------------------------------------
			case 3:
				// Runs once, moving nuts_flg from 5 to 6. It also sets intro_flg to 3, which
				// switches FaceChange and ArmChange from the st02_zou sets to the screen's sc03
				// sets.
				if (nuts_flg == 5) {
					intro_flg = 3;
					nuts_flg = 6;
					st02_lock.SetActive(false);
					st02_doorplate.SetActive(true);
					st02_zou[1].SetActive(false);
					UpscreenShow("TextUp", "upscreen");
					TextShow("Event_01", 10);
				}
				break;

			// 兎発見
			//--------------------------------------------------
			case 4:		// 兎の家
				// Runs on every arrival at screen 4; there is no flag guard here.
				StartCoroutine(ClearEvent_02());
				break;

			default:
				break;
		}
	}

	//	木の実を入手
	//--------------------------------------------------
	public void GetNuts01() {
		st02_nuts[0].SetActive(false);
		ItemGet("item_nuts_01", true);
		UpscreenClose();
		UpscreenShow("item_nuts_01", "item");
		// The text index is taken before the increment, so the first nut shows Item 0, the second
		// 2 and the third 4, whichever object is tapped. After three, nuts_flg is 3, which UseNuts
		// requires.
		TextShow("Item", nuts_flg * 2);
		nuts_flg++;
	}
	//--------------------------------------------------
	public void GetNuts02() {
		st02_nuts[1].SetActive(false);
		ItemGet("item_nuts_01", true);
		UpscreenClose();
		UpscreenShow("item_nuts_01", "item");
		TextShow("Item", nuts_flg * 2);
		nuts_flg++;
	}
	//--------------------------------------------------
	public void GetNuts03() {
		st02_nuts[2].SetActive(false);
		ItemGet("item_nuts_01", true);
		UpscreenClose();
		UpscreenShow("item_nuts_01", "item");
		TextShow("Item", nuts_flg * 2);
		nuts_flg++;
	}
	//--------------------------------------------------
	public void GetBouquet() {
		ItemGet("item_bouquet_01", true);
		UpscreenChange("item_bouquet_01", "upscreen");
	}
	//--------------------------------------------------
	public void GetFlower() {
		ItemGet("item_flower_01", true);
		UpscreenChange("item_flower_01", "upscreen");
	}

	//	アイテムの使用
	//--------------------------------------------------
	public void UseNuts() {
		// Both conditions must hold: the nut item is in item_state and exactly 3 have been picked.
		// Afterwards nuts_flg is 4, so repeat taps fall to the Stage 0 message.
		if (item.item_state.Contains("item_nuts_01") && nuts_flg == 3) {
			ItemAllUse("item_nuts_01");
			nuts_flg = 4;
			UpscreenShow("TextUp", "upscreen");
			TextShow("Event_01", 0);

		}

		else {
			UpscreenShow("TextUp", "upscreen");
			TextShow("Stage", 0);
		}
	}

	//--------------------------------------------------
	public void InputAction01(int num) {
		// num first indexes st02_input_btns for the press animation and is then passed on to
		// St02_Input.ToggleInput.
		TextClose();
		StartCoroutine(InputEvent01(num));
	}
	//--------------------------------------------------
	public void InputCheck() {
		StartCoroutine(CheckEvent());
	}
	//--------------------------------------------------
	public void InputClear01() {
		// Lifts both tap limiters, then switches off every input button's collider so the solved
		// puzzle takes no more presses.
		btn.top_limiter = false;
		btn.bottom_limiter = false;
		for (int i = 0; i < st02_input_btns.Length; i++) {
			st02_input_btns[i].GetComponent<Collider>().enabled = false;
		}
		//	upscreenクローズ
		//--------------------------------------------------
		UpscreenClose();
		//	象のヒントメッセージ表示
		//--------------------------------------------------
		UpscreenShow("Sc02_RabbitHouse", "upscreen");
		TextShow("Event_02", 0);
		//	象のヒント入力ギミック
		//--------------------------------------------------
		st02_input_obj.SetActive(false);
		//	お花のレター用ドアプレート
		//--------------------------------------------------
		st02_doorplate.SetActive(false);
	}
	//--------------------------------------------------
	public void InputFaild01() {
		TextShow("Common_01", 2);
	}





	//	入力ボタン
	//------------------------------------------------------------
	IEnumerator InputEvent01(int num) {
		AudioController.Play("input_01");
		// All colliders are off for the 0.1s blink of the pressed sprite, so a second press cannot
		// overlap it. They come back on before the value is toggled.
		for (int i = 0; i < st02_input_btns.Length; i++) {
			st02_input_btns[i].GetComponent<Collider>().enabled = false;
		}

		st02_input_btns[num].GetComponent<SpriteRenderer>().enabled = false;
		yield return new WaitForSeconds(0.1f);
		st02_input_btns[num].GetComponent<SpriteRenderer>().enabled = true;


		for (int i = 0; i < st02_input_btns.Length; i++) {
			st02_input_btns[i].GetComponent<Collider>().enabled = true;
		}

		st02_input.ToggleInput(num);
	}

	//	checkボタン
	//------------------------------------------------------------
	IEnumerator CheckEvent() {
		AudioController.Play("input_01");
		for (int i = 0; i < st02_input_btns.Length; i++) {
			st02_input_btns[i].GetComponent<Collider>().enabled = false;
		}

		// Element 3 serves as the check button here, so st02_input_btns needs at least four
		// entries.
		st02_input_btns[3].GetComponent<SpriteRenderer>().enabled = false;
		yield return new WaitForSeconds(0.1f);
		st02_input_btns[3].GetComponent<SpriteRenderer>().enabled = true;


		for (int i = 0; i < st02_input_btns.Length; i++) {
			st02_input_btns[i].GetComponent<Collider>().enabled = true;
		}

		// The answer is checked only after a one-second EventMode pause.
		EventMode(true);
		yield return new WaitForSeconds(1.0f);
		EventMode(false);

		st02_input.ToggleCheck();
	}

	//	顔変更
	//------------------------------------------------------------
	public override void FaceChange (int num) {
		// The speaker label text picks which set to change. num must be below that set's Length,
		// or the call does nothing; otherwise every element is hidden and only element num is
		// shown. For the first label, intro_flg below 3 means LocationEvent(3) has not run yet,
		// and clear_flg 1 means ClearEvent_02 has.
		switch (ui.chara.name_labels.text) {
			//	象の顔変更
			//--------------------------------------------------
			case "ぞう太":
				// 第一の象
				//------------------------------------------
				if (intro_flg < 3) {
					if (st02_zou_face.Length >= num + 1) {
						for (int i = 0; i < st02_zou_face.Length; i++) {
							st02_zou_face[i].SetActive(false);
						}

						st02_zou_face[num].SetActive(true);
					}
				}

				// ぞう太ママ
				//------------------------------------------
				else if (clear_flg == 1) {
					if (screen.sc04_zou_face.Length >= num + 1) {
						for (int i = 0; i < screen.sc04_zou_face.Length; i++) {
							screen.sc04_zou_face[i].SetActive(false);
						}

						screen.sc04_zou_face[num].SetActive(true);
					}
				}
				// 第二の象
				//------------------------------------------
				else {
					if (screen.sc03_zou_face.Length >= num + 1) {
						for (int i = 0; i < screen.sc03_zou_face.Length; i++) {
							screen.sc03_zou_face[i].SetActive(false);
						}

						screen.sc03_zou_face[num].SetActive(true);
					}
				}
				break;

			//	ぞう太ママの顔変更
			//--------------------------------------------------
			case "ぞう太ママ":
				if (screen.sc04_mom_face.Length >= num + 1) {
					for (int i = 0; i < screen.sc04_mom_face.Length; i++) {
						screen.sc04_mom_face[i].SetActive(false);
					}

					screen.sc04_mom_face[num].SetActive(true);
				}
				break;

			//	カンガルーの顔変更
			//--------------------------------------------------
			case "ハナ":
				if (screen.sc03_kangaru_face.Length >= num + 1) {
					for (int i = 0; i < screen.sc03_kangaru_face.Length; i++) {
						screen.sc03_kangaru_face[i].SetActive(false);
					}

					screen.sc03_kangaru_face[num].SetActive(true);
				}
				break;

			// うさぎの顔変更
			//--------------------------------------------------
			case "うさみ":
				if (st02_usagi_face.Length >= num + 1) {
					for (int i = 0; i < st02_usagi_face.Length; i++) {
						st02_usagi_face[i].SetActive(false);
					}

					st02_usagi_face[num].SetActive(true);
				}
				break;

			//	クマの顔変更
			//--------------------------------------------------
			case "くまきち":
				break;

			//	無効
			//--------------------------------------------------
			default:
				break;
		}
	}

	//	腕変更
	//------------------------------------------------------------
	public override void ArmChange (int num) {
		// Chooses a set the same way as FaceChange, but for the arm arrays. The rabbit arm set is
		// the one the bouquet step in TapBtnAction also changes.
		switch (ui.chara.name_labels.text) {
			// 象の腕変更
			//--------------------------------------------------
			case "ぞう太":
				// 序盤の象
				//------------------------------------------
				if (intro_flg < 3) {
					if (st02_zou_arm.Length >= num + 1) {
						for (int i = 0; i < st02_zou_arm.Length; i++) {
							st02_zou_arm[i].SetActive(false);
						}

						st02_zou_arm[num].SetActive(true);
					}
				}

				// エンディングの象
				//------------------------------------------
				else if (clear_flg == 1) {
					if (screen.sc04_zou_arm.Length >= num + 1) {
						for (int i = 0; i < screen.sc04_zou_arm.Length; i++) {
							screen.sc04_zou_arm[i].SetActive(false);
						}

						screen.sc04_zou_arm[num].SetActive(true);
					}
				}
				// 中盤の象
				//------------------------------------------
				else {
					if (screen.sc03_zou_arm.Length >= num + 1) {
						for (int i = 0; i < screen.sc03_zou_arm.Length; i++) {
							screen.sc03_zou_arm[i].SetActive(false);
						}

						screen.sc03_zou_arm[num].SetActive(true);
					}
				}
				break;

			//	うさぎの腕変更
			//--------------------------------------------------
			case "うさみ":
				if (st02_usagi_arm.Length >= num + 1) {
					for (int i = 0; i < st02_usagi_arm.Length; i++) {
						st02_usagi_arm[i].SetActive(false);
					}

					st02_usagi_arm[num].SetActive(true);
				}
				break;

			//	無効
			//--------------------------------------------------
			default:
				break;
		}
	}

	//	顔と腕リセット
	//------------------------------------------------------------
	public override void FaceArmReset () {
		//	顔
		//--------------------------------------------------
		for (int i = 0; i < screen.sc03_kangaru_face.Length; i++) {
			screen.sc03_kangaru_face[i].SetActive(false);
		}
		// Element 0 is the default for every set reset here, so each of these arrays must have at
		// least one element.
		screen.sc03_kangaru_face[0].SetActive(true);



		for (int i = 0; i < screen.sc07_bear_face.Length; i++) {
			screen.sc07_bear_face[i].SetActive(false);
		}
		screen.sc07_bear_face[0].SetActive(true);



		for (int i = 0; i < st02_zou_face.Length; i++) {
			st02_zou_face[i].SetActive(false);
		}
		st02_zou_face[0].SetActive(true);



		for (int i = 0; i < screen.sc03_zou_face.Length; i++) {
			screen.sc03_zou_face[i].SetActive(false);
		}
		screen.sc03_zou_face[0].SetActive(true);
		//	腕
		//--------------------------------------------------
		for (int i = 0; i < st02_zou_arm.Length; i++) {
			st02_zou_arm[i].SetActive(false);
		}
		st02_zou_arm[0].SetActive(true);

		for (int i = 0; i < screen.sc03_zou_arm.Length; i++) {
			screen.sc03_zou_arm[i].SetActive(false);
		}
		screen.sc03_zou_arm[0].SetActive(true);
	}

	//	お花のヒントオープン
	//--------------------------------------------------
	public void HintOpen (bool open, bool sound = true) {
		// open sets element 0 and element 1 gets the opposite, so exactly one of the pair is
		// active after any call.
		st02_open_hint[0].SetActive(open);
		st02_open_hint[1].SetActive(!open);
	}



	//	象出現
	//------------------------------------------------------------
	IEnumerator SpownZou () {
		TweenPosition		tween_grass	= sc01_grass.GetComponent<TweenPosition>();
		TweenPosition		tween_zou		= st02_zou[0].GetComponent<TweenPosition>();
		TweenPosition		tween_leaf	= st02_zou_leaf.GetComponent<TweenPosition>();
		TweenAlpha			alpha_leaf	= st02_zou_leaf.GetComponent<TweenAlpha>();

		// EventMode(true) covers the whole three-second scene. The zou tween is played twice, 0.1s
		// apart, alongside the leaf fade.
		EventMode(true);
		AudioController.Play("gasa_01");
		tween_grass.PlayForward();

		yield return new WaitForSeconds(1.5f);

		AudioController.Play("gasa_02");
		tween_zou.PlayForward();
		yield return new WaitForSeconds(0.1f);
		tween_zou.PlayForward();
		alpha_leaf.PlayForward();

		yield return new WaitForSeconds(1.5f);
		EventMode(false);

		// After the tweens, the animated st02_zou[0] is swapped for st02_zou[1], which
		// LocationEvent(3) later hides.
		st02_zou[0].SetActive(false);
		st02_zou[1].SetActive(true);

		UpscreenShow("TextUp", "upscreen");
		TextShow("Intro_02", 0);
	}
	//	兎登場
	//------------------------------------------------------------
	IEnumerator SpownUsami () {
		// The flag is set before the 2.5s of waits, so the Sc03_Kangaru tap in Gimmic already
		// counts while the door scene is still playing.
		usagi_flg = 1;

		EventMode(true);

		yield return new WaitForSeconds(1.0f);

		AudioController.Play("door_01");
		Sc02_Door_Open(true, true);
		yield return new WaitForSeconds(1.0f);
		st02_usagi.SetActive(true);
		st02_usagi_dummy[0].SetActive(true);
		yield return new WaitForSeconds(0.5f);
		EventMode(false);
		TextShow("Event_02", 10);
	}

	// ゲームクリア演出1
	//------------------------------------------------------------
	IEnumerator ClearEvent_01 () {
		item.ItemBtnActive(true);
		ui.tool.action.obj.SetActive(true);
		UpscreenClose();

		// タップを制限
		btn.top_limiter = true;
		btn.bottom_limiter = true;

		// スクリーンを一時的に非アクティブにして再アクティブにする
		ScreenActive(false);
		// Both fades go out over 2s at once, and only the bottom one is awaited. Then only the
		// bottom limiter is lifted and the bottom fade snaps back in 0.01s. The top stays faded
		// and limited until something else clears it, as InputClear01 does.
		StartCoroutine(top_fade.FadeOut(2.0f, 1.0f));
		yield return StartCoroutine(bottom_fade.FadeOut(2.0f, 1.0f));
		btn.bottom_limiter = false;
		yield return StartCoroutine(bottom_fade.FadeIn(0.01f, 0.0f));


		ScreenActive(true);
		UpscreenShow("TextUp", "upscreen");
		TextShow("Event_03", 0);

		for (var i = 0; i < screen.sc03_zou_face.Length; i++) {
			screen.sc03_zou_face[i].SetActive(false);
		}
		// Index 3 requires sc03_zou_face to have at least four elements.
		screen.sc03_zou_face[3].SetActive(true);
	}
	// ゲームクリア演出2
	//------------------------------------------------------------
	IEnumerator ClearEvent_02 () {
		// clear_flg is set before the one-frame yield, so it is already 1 when LocationEvent
		// returns. FaceChange and ArmChange then use the sc04 sets, and the next text tap starts
		// StageClear.
		clear_flg = 1;
		yield return null;

		UpscreenShow("TextUp", "upscreen");
		TextShow("Clear", 0);

		for (var i = 0; i < screen.sc04_zou_face.Length; i++) {
			screen.sc04_zou_face[i].SetActive(false);
		}
		screen.sc04_zou_face[3].SetActive(true);
	}
}
