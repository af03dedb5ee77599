/*
 * Holds the toolbar parts and sets their layout and buttons. Init first places the top and bottom
 * bars using offsets read through Act.ActData, then hides every bar. The Change methods switch
 * which buttons or labels show, and RePosition puts both bars back to fixed anchors with no
 * offsets. The nested structs group the objects set in the Inspector.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_Toolbar : MonoBehaviour {

	public GameObject obj;
	public TopToolbar top;
	public BottomToolbar bottom;
	public BtnMove move;
	public BtnAction action;

	public void Init() {
		ToolderSetting();
		top.obj.SetActive(false);
		bottom.obj.SetActive(false);
		move.obj.SetActive(false);
		action.obj.SetActive(false);
		bottom.text_frame.SetActive(false);
	}

	public void ToolderSetting() {
		var top_offset_y    = Act.ActData.GetInt("tool_top");
		var bottom_offset_y = Act.ActData.GetInt("tool_bottom");
		var top2d    = top.obj.GetComponent<UI2DSprite>();
		var bottom2d = bottom.obj.GetComponent<UI2DSprite>();
		var move2d   = move.obj.GetComponent<UI2DSprite>();
		var action2d = action.obj.GetComponent<UI2DSprite>();

		// Stage -1 pins both bars to the screen edges. The terminal branches below run afterwards
		// and overwrite any anchors they set.
		if (GameManager.Instance.stage_num == -1) {
			top2d.topAnchor.absolute    = 0;
			top2d.bottomAnchor.absolute = -192;

			bottom2d.topAnchor.absolute    = 320;
			bottom2d.bottomAnchor.absolute = 0;
		}

		// use_terminal defaults to smartphone when unset. Phones and Android tablets shift the top
		// bar down by top_offset_y and the bottom bar up by bottom_offset_y, keeping spans of 192
		// and 320. For example, offsets 40 and 30 give top anchors -40 and -232 and bottom anchors
		// 350 and 30.
		if (PlayerPrefs.GetString("use_terminal", "smartphone") == "smartphone"){
			top2d.topAnchor.absolute    = -1 * top_offset_y;
			top2d.bottomAnchor.absolute = -192 + -1 * top_offset_y;

			bottom2d.topAnchor.absolute    = 320 + bottom_offset_y;
			bottom2d.bottomAnchor.absolute = bottom_offset_y;
		}
		else if (PlayerPrefs.GetString("use_terminal", "smartphone") == "and_tablet") {
			top2d.topAnchor.absolute    = -1 * top_offset_y;
			top2d.bottomAnchor.absolute = -192 + -1 * top_offset_y;

			bottom2d.topAnchor.absolute    = 320 + bottom_offset_y;
			bottom2d.bottomAnchor.absolute = bottom_offset_y;
		}
		else if (PlayerPrefs.GetString("use_terminal", "smartphone") == "ios_tablet") {
			// iOS tablets read their own bottom offset key and leave the top anchors as they were.
			// Any other use_terminal value changes nothing here.
			bottom_offset_y = Act.ActData.GetInt("tool_bottom_ipad");

			bottom2d.topAnchor.absolute    = 320 + bottom_offset_y;
			bottom2d.bottomAnchor.absolute = bottom_offset_y;
		}
	}

	public void ChangeBtnMode(string mode) {

		// Any other mode string leaves both button groups as they are.
		if (mode == "action") {
			move.obj.SetActive(false);
			action.obj.SetActive(true);
		} else if (mode == "move") {
			move.obj.SetActive(true);
			action.obj.SetActive(false);
		}
	}

	public void ChangeBtnAction(string btn_name) {
		// All three buttons are hidden first, so at most one shows; an unknown name leaves none
		// showing.
		action.btn_tap.SetActive(false);
		action.btn_back.SetActive(false);
		action.btn_close.SetActive(false);

		if (btn_name == "tap") {
			action.btn_tap.SetActive(true);
		} else if (btn_name == "back") {
			action.btn_back.SetActive(true);
		} else if (btn_name == "close") {
			action.btn_close.SetActive(true);
		}
	}

	public void ChangeBtnMove(int screen_num) {
		move.btn_left.SetActive(false);
		move.btn_right.SetActive(false);
		move.btn_center.SetActive(false);

		// Screens 1 and 8 show the right button; 3, 4 and 9 show the left; 2, 5, 6 and 7 show the
		// centre. Screen 0 or any other number shows none.
		switch (screen_num) {
			case 0:
				break;
			case 1:
				move.btn_right.SetActive(true);
				break;
			case 2:
				move.btn_center.SetActive(true);
				break;
			case 3:
				move.btn_left.SetActive(true);
				break;
			case 4:
				move.btn_left.SetActive(true);
				break;
			case 5:
				move.btn_center.SetActive(true);
				break;
			case 6:
				move.btn_center.SetActive(true);
				break;
			case 7:
				move.btn_center.SetActive(true);
				break;
			case 8:
				move.btn_right.SetActive(true);
				break;
			case 9:
				move.btn_left.SetActive(true);
				break;
			default:
				break;
		}
	}

	public void ChangeLocationLabel(string name) { top.location_label.text = name; }
	public void ChangeLocationText(int num)      { top.location_text.ChangeNum(num); }

	public void RePosition() {
		var top2d    = top.obj.GetComponent<UI2DSprite>();
		var bottom2d = bottom.obj.GetComponent<UI2DSprite>();
		var move2d   = move.obj.GetComponent<UI2DSprite>();
		var action2d = action.obj.GetComponent<UI2DSprite>();
		
		// Sets fixed spans of 256 with no offsets, replacing whatever ToolderSetting set.
		top2d.topAnchor.absolute    = 0;
		top2d.bottomAnchor.absolute = -256;

		bottom2d.topAnchor.absolute    = 256;
		bottom2d.bottomAnchor.absolute = 0;
	}

	[System.Serializable] public struct TopToolbar {
		public GameObject   obj;
		public GameObject   menu;
		public GameObject   hint;
		public GameObject   location_frame;
		public UILabel      location_label;
		public UI_SpriteController location_text;
	}
	[System.Serializable] public struct BottomToolbar  {
		public GameObject obj;
		public GameObject text_frame;
		public GameObject chara_frame;
	}
	[System.Serializable] public struct BtnMove {
		public GameObject obj;
		public GameObject btn_left;
		public GameObject btn_right;
		public GameObject btn_center;
	}
	[System.Serializable] public struct BtnAction {
		public GameObject obj;
		public GameObject btn_tap;
		public GameObject btn_back;
		public GameObject btn_close;
	}
}
