/*
 * Runs the opening scene. Start resets items and the upper screen, starts the opening music, fades
 * in, shows the bottom text bar and then the first opening text. A back press leaves for the first
 * stage.
 */
using UnityEngine;
using System.Collections;

public class OpeningManager : GameManager {

	UI_Fade top_fade, bottom_fade;
	public GameObject   end_obj;
	public GameObject[] end_backs;

	protected override void Awake() {
		base.Awake();
		top_fade    = ui.tool.top.obj.GetComponent<UI_Fade>();
		bottom_fade = ui.tool.bottom.obj.GetComponent<UI_Fade>();
		top_fade.Init(0f);
		bottom_fade.Init(0f);
	}

	protected override IEnumerator Start() {
		item.InitItem();
		up_screen.InitUpscreen();

		yield return new WaitForSeconds(1f);
		AudioController.PlayMusic("opening");

		yield return StartCoroutine(ui.top_fade.FadeOut(2f, 1f));
		bottom_fade.gameObject.SetActive(true);
		ads_limiter = true;

		StartCoroutine(Opening_01());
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
		// intro_flg goes from 0 to 1 on the first press only, so repeated presses never start a
		// second scene load. The music fades out over two seconds while SceneMove moves to Stage01
		// with a two-second fade.
		if (intro_flg == 0) {
			intro_flg = 1;
			AudioController.StopMusic(2f);
			StartCoroutine(SceneMove("Stage01", ui.top_fade.FadeIn(2f, 0f)));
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

	IEnumerator Opening_01() {
		// A 0.01 second fade makes the text bar appear almost at once.
		yield return StartCoroutine(bottom_fade.FadeIn(0.01f, 0));

		UpscreenShow("TextUp", "upscreen");
		TextShow("Opening", 0);
	}
}
