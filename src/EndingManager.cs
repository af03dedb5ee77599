/*
 * Plays the ending scene as a chain of coroutines. Start writes two ending keys to PlayerPrefs,
 * plays the first background tween and music, fades in and turns on the bottom text bar, then
 * Ending_01 shows the first ending text. Each back press moves ending_flg one step and starts the
 * next part. Each part hides the bottom bar while its scenery changes, then shows it again with
 * the next text; the last part leaves the bar hidden and opens the result panel. The bar's active
 * state is what keeps presses from overlapping parts.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EndingManager : GameManager {

	UI_Fade       top_fade, bottom_fade;
	public GameObject   end_obj;
	public GameObject[] end_backs;
	public GameObject[] end_chara;
	int           ending_flg = 0;
	public GameObject   result_obj;
	public GameObject   ending_logo;
	public GameObject   result_review;
	public GameObject   result_sns;

	protected override void Awake() {
		// base.Awake runs first, and only then is ui read for the two toolbar fades.
		base.Awake();
		top_fade    = ui.tool.top.obj.GetComponent<UI_Fade>();
		bottom_fade = ui.tool.bottom.obj.GetComponent<UI_Fade>();
		top_fade.Init(0f);
		bottom_fade.Init(0f);
	}

	protected override IEnumerator Start() {

        PlayerPrefs.SetInt("Ending", 1);
		PlayerPrefs.SetString("ending_flg", "true");

		item.InitItem();
		up_screen.InitUpscreen();

		end_backs[0].GetComponent<TweenPosition>().PlayForward();

		yield return new WaitForSeconds(1f);
		AudioController.PlayMusic("opening");

		yield return StartCoroutine(ui.top_fade.FadeOut(2f, 1f));
		// bottom_fade sits on the bottom toolbar object, so this also opens the gate in
		// BackBtnAction. From here on a press can start Ending_02, even during the six-second wait
		// in Ending_01.
		bottom_fade.gameObject.SetActive(true);
		ads_limiter = true;

		StartCoroutine(Ending_01());
	}

	protected override void StageUpdate() { }

	protected override void Gimmic(Transform obj3d = null, Transform obj2d = null) {
		var name3d = string.Empty;
		var name2d = string.Empty;

		if (obj3d != null) { name3d = obj3d.name; switch (name3d) { default: break; } }
		if (obj2d != null) { name2d = obj2d.name; switch (name2d) { default: break; } }
	}

	public override void TapBtnAction() {
		switch (ui.text.text_gimmic) {
			default:
				break;
		}
	}

	public override void BackBtnAction() {
		// ending_flg only moves forward, 0 to 3. At 3, presses do nothing. A press during a
		// transition, while the text bar is hidden, is not taken, so the parts run in order.
		if (!ui.tool.bottom.obj.activeSelf) return;
		if (ending_flg == 0) {
			ending_flg = 1;
			StartCoroutine(Ending_02());
		} else if (ending_flg == 1) {
			ending_flg = 2;
			StartCoroutine(Ending_03());
		} else if (ending_flg == 2) {
			ending_flg = 3;
			StartCoroutine(Ending_04());
		}
	}

	public override void LocationEvent(int screen_num) {
		switch (screen_num) {
			case -1:
				break;
			case 0:
				break;
			case 1:
				break;
			case 2:
				break;
			case 3:
				break;
			case 4:
				break;
			case 5:
				break;
			case 6:
				break;
			case 7:
				break;
			case 8:
				break;
			case 9:
				break;
			default:
				break;
		}
	}

	IEnumerator Ending_01() {
		yield return new WaitForSeconds(6f);
		// A 0.01 second fade brings the bottom bar in almost at once, before text number 0 is
		// shown.
		yield return StartCoroutine(bottom_fade.FadeIn(0.01f, 0));

		UpscreenShow("TextUp", "upscreen");
		TextShow("Ending", 0);
	}
	IEnumerator Ending_02() {
		ui.tool.bottom.obj.SetActive(false);
		AudioController.StopMusic(2f);
		// The middle fade covers the screen before the scenery swap, so the old background and
		// character vanish out of view. end_backs needs at least four entries and end_chara at
		// least one.
		yield return StartCoroutine(ui.mid_fade.FadeIn(2f, 0f));

		end_chara[0].SetActive(false);
		end_backs[0].SetActive(false);
		end_backs[1].SetActive(true);

		yield return new WaitForSeconds(1f);
		AudioController.PlayMusic("ending");
		yield return new WaitForSeconds(2f);

		yield return StartCoroutine(ui.mid_fade.FadeOut(2f, 1f));
		ui.tool.bottom.obj.SetActive(true);

		UpscreenShow("TextUp", "upscreen");
		TextShow("Ending", 10);
	}
	IEnumerator Ending_03() {
		ui.tool.bottom.obj.SetActive(false);
		// There is no fade here: end_backs[2] is switched on over the current scene, and the text
		// bar returns after 3.5 seconds.
		end_backs[2].SetActive(true);
		yield return new WaitForSeconds(3.5f);

		ui.tool.bottom.obj.SetActive(true);

		UpscreenShow("TextUp", "upscreen");
		TextShow("Ending", 20);
	}
	IEnumerator Ending_04() {
		ui.tool.bottom.obj.SetActive(false);
		yield return new WaitForSeconds(1f);
		end_backs[3].SetActive(true);
		yield return new WaitForSeconds(4f);

		// The bottom bar stays hidden from here on, so later back presses are ignored.
		StartCoroutine(ResultShow());
	}

	public void ResultClose() {
		result_obj.SetActive(false);
	}
	public void ReviewClose() {
		ending_logo.SetActive(false);
		result_review.SetActive(false);
		result_sns.SetActive(false);
	}

	IEnumerator ResultShow() {
		// CheckEnding is written as soon as results begin. The panel, the logo, and then the
		// review and share objects appear after waits of one and two seconds.
		PlayerPrefs.SetString("CheckEnding", "true");
		result_obj.SetActive(true);
		yield return new WaitForSeconds(1f);
		ending_logo.SetActive(true);
		yield return new WaitForSeconds(2f);
		result_review.SetActive(true);
		result_sns.SetActive(true);
	}
}
