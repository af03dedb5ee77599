/*
 * Runs one stage's puzzle. It sets up and fades in both screens, then sends taps, dialog-button
 * results, back presses and screen changes to handlers that give and take items, play short timed
 * sequences and show text. Progress lives in small integer flags: santa_flg, make_key, hamu_flg,
 * move_flg and use_scafe, plus the inherited intro_flg and clear_flg. Because of them the same
 * tapped object acts differently as the chain moves on. Timed sequences run as coroutines between
 * EventMode(true) and EventMode(false). After ClearEvent_01, each back press moves clear_flg up by
 * one and starts the next clear step, ending with MoveEnding loading the Ending scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Manager08 : GameManager {
	//ステージ固有の初期設定
	#region 初期演出用
		private UI_Fade top_fade;
		private UI_Fade bottom_fade;
	#endregion

	#region ★Gimmic参照
		//看板・出口・鍵
		public GameObject st08_up_shell;//紫の出口
		public GameObject st08_lock;//青い扉ロック
		//タコ
		public GameObject[] st08_octopus_mouth;//イカスミ演出
		//ペンギン
		public GameObject st08_fukidashi;
		//ハム
		public GameObject st08_scarf_01;//ハムスカーフ
		public GameObject[] st08_scarf_02;//新しいスカーフ
		public GameObject[] st08_opantsu;
		public GameObject st08_tree;
		//イベント終了
		public GameObject st08_bigtree;
		public TweenPosition st08_screen;
	#endregion

	#region 条件\フラグ
	/// <summary>
	/// 0 before the letter is read, 1 after GetLetter, 2 after UseLetterSet hands over the paper, 3
	/// after UseInk02 hands over the ink; it picks what tapping Sc08_Santa does.
	/// </summary>
	private int santa_flg = 0;
	/// <summary>
	/// Set to 1 by MakeKey so UseBottle03 refuses a second key while item_bottle_03 is held;
	/// MapMoveEvent sets it back to 0 when it removes a carried key.
	/// </summary>
	private int make_key = 0;
	/// <summary>
	/// Set to 1 at the start of ScarfChange; only then does tapping Sc04_Hamu start ClearEvent_01.
	/// </summary>
	private int hamu_flg = 0;
	/// <summary>
	/// Makes the screen-6 event in LocationEvent play on the first visit only.
	/// </summary>
	private int move_flg = 0;
	/// <summary>
	/// Set to 1 once the scarf is used, so a later tap without the scarf gets Stage text 32 instead
	/// of 14.
	/// </summary>
	private int use_scafe = 0;
	#endregion

	#region ★JSON参照
		//共通ギミック
		public GameObject st08_bottle_01;
		public GameObject st08_letter;//手紙
		public GameObject st08_ribbon;
		//当ステージギミック
		public GameObject st08_cooler;
		public GameObject[] st08_icekey_01;//綺麗な氷
		public GameObject st08_icekey_02;
		public GameObject st08_letterset;
		public GameObject st08_scarf;//スカーフ
		public GameObject[] st08_cooler_open;
		public GameObject[] st08_box_open;
		public St08_Input st08_input;
		public GameObject st08_input_obj;
		public GameObject[] st08_input_btns;
	#endregion
	
	/// <summary>
	/// The fade components are fetched after base.Awake and both are initialised with 0 here,
	/// before Start runs their fade-ins.
	/// </summary>
	protected override void Awake(){
		base.Awake ();
		//初期設定開始##############################
		//上画面（時間管理クラス）
		this.top_fade = this.ui.tool.top.obj.GetComponent<UI_Fade>();
		//下画面
		this.bottom_fade = this.ui.tool.bottom.obj.GetComponent<UI_Fade>();
		//初期設定完了##############################
		//上画面初期化
		this.top_fade.Init(0);
		//下画面初期化
		this.bottom_fade.Init(0);
	}
	/// <summary>
	/// Waits for the base Start, starts bgm04, then waits for ui.top_fade before switching the tool
	/// objects on. Both fade-ins start together, but only the bottom one is awaited. The stage
	/// setup of item, screen and intro text runs after the fades.
	/// </summary>
	protected override IEnumerator Start(){
		#region 画面移動用待機
			//トップツールリセット待機
			yield return StartCoroutine(base.Start());
			//BGM再生
			AudioController.PlayMusic("bgm04");
			//上画面をフェードイン
			yield return base.StartCoroutine(this.ui.top_fade.FadeOut(2f, 1f));
			base.ui.tool.top.obj.SetActive(true);
			base.ui.tool.bottom.obj.SetActive(true);
			//初期演出
			base.StartCoroutine(this.top_fade.FadeIn(1f, 0));
			yield return base.StartCoroutine(this.bottom_fade.FadeIn(1f, 0));
		#endregion
		//ステージ固有の初期設定開始##############################
		#region ★Gimmic初期化
			//地図ボタン無効
			ItemGet("item_shell_03",false);
			base.ScreenActive(true);
			base.UpscreenShow("item_shell_03","upscreen");
			base.TextShow("Intro",0);
		#endregion
		//ステージ固有の初期設定完了--------------------------
	}

	/// <summary>
	/// Adds nothing to the base per-frame update.
	/// </summary>
	protected override void StageUpdate() {
		base.StageUpdate();
		//ステージ固有の常時演出開始##############################

	}
	//タップ時の演出
	protected override void Gimmic (Transform obj3d = null, Transform obj2d = null){
		base.Gimmic(obj3d, obj2d);
		string tag3d = string.Empty;
		string tag2d = string.Empty;
		if (obj3d != null){
			tag3d = obj3d.name;
			switch (tag3d){
				#region ★★ステージ固有の演出開始##############################
					//コンテナの蓋
					case "St08_Box_Open":
						St08_Box_Open(false);
						break;
					case "St08_Box_Close":
						TextClose ();
						St08_Box_Open(true);
						break;
					case "St08_Cooler_Open":
						St08_Cooler_Open(false);
						break;
					case "St08_Cooler_Close":
						TextClose ();
						St08_Cooler_Open(true);
						break;
					//水のペットボトル
					case "St08_Bottle_01":
						GetBottle01();
						break;
					case "St08_Letter":
						StartCoroutine(GetLetter());
						break;
						// Each santa_flg value asks for the next item: 1 needs the paper, 2 needs
						// the ink, while 3 and 0 only show fixed lines.
						case "Sc08_Santa":
							if(this.santa_flg == 1){
								UseLetterSet();
							}else if(this.santa_flg == 2){
								UseInk02();
							}else if(this.santa_flg == 3){
								UpscreenShow("TextUp","upscreen");
								TextShow("Stage",12);
							}else{
								UpscreenShow("TextUp","upscreen");
								TextShow("Stage",22);
							}
						break;
						case "Sc08_Box":
							GetCooler();
						break;
						case "Sc00_Water":
							UseBottle ();
						break;
						// Using the water bottle on the mould makes the ice key; tapping
						// St08_IceKey puts the key into the cooler or takes it back out.
						case "St08_IceKey_01":
							UseBottle03 ();
						break;
						case "St08_IceKey":
							UseIceKey();
						break;
						case "St08_Lock":
							UseIceKey02();
						break;
						case "St08_LetterSet":
							GetLetterSet ();
						break;
						case "Sc09_Octopus_02":
							UseInk01();
						break;
						case "St08_Ribbon":
							GetRibbon ();
						break;
						case "St08_Scarf":
							GetScarf ();
						break;
						case "Sc06_Up_Snowman":
							UseScarf();
						break;
						// Starts the clear sequence only after ScarfChange has set hamu_flg;
						// before that it shows a line.
						case "Sc04_Hamu":
							if(hamu_flg == 1){//クリアイベント1
								StartCoroutine(ClearEvent_01());
							}else{//セリフ
								UpscreenShow("TextUp","upscreen");
								TextShow("Stage",24);
							}
						break;
						//入力画面
						case "St08_Input":
							TextClose ();
						break;
						case "St08_Hint":
							TextClose ();
						break;
						//シェルが効かなかった時のセリフ
						case "Sc09_Dolphin":
							UpscreenShow("TextUp","upscreen");
							TextShow("Stage",18);
						break;
						//キツネとの会話
						case "St08_Fox":
							TextShow("Character",12);
						break;
						//キャンプファイアー
						case "Sc06_Fauset_Handle":
							TextShow("Stage",28);
						break;
						//動かないスカーフ
						case "St08_Scafe":
							GetScarf();
						break;
						//使用不可能
						case "St08_Tree":
							UpscreenShow("TextUp","upscreen");
							TextShow("Stage",34);
						break;
						//使用失敗
						case "Sc08_Tonakai_02":
							if(!st08_cooler.activeSelf){
								TextShow("Stage",36);
							}
						break;
					//ステージ固有の演出完了--------------------------			
				#endregion
				default:
					break;
			}
		}
		if(obj2d != null){
			tag2d = obj2d.name;
			switch(tag2d){
				//タグ
				case "tag":
				break;
			}
		}
	}
	//ボタンワークス
	public override void TapBtnAction(){
		base.TapBtnAction();
		switch(base.ui.text.text_gimmic){
			case "read_letter":
				StartCoroutine(GetLetter());
				break;
			case "get_ink":
				GetInk01();
				break;
			case "ink_splash"://演出
				StartCoroutine(InkSplash());
				break;
			case "get_box":
				GetBox01();
				break;
			case "scarf_change"://演出
				StartCoroutine(ScarfChange());
				break;
			case "use_tree":
				st08_tree.SetActive(true);
				break;
		}
	}
	//戻るボタンワークス
	public override void BackBtnAction(){
		base.BackBtnAction();
		if(this.intro_flg == 0){
			this.st08_up_shell.GetComponent<Collider>().enabled = true;
			this.intro_flg = 1;
		}else if(this.clear_flg == 1){
			this.clear_flg = 2;
			StartCoroutine(ClearEvent_02());
		}else if(this.clear_flg == 2){
			this.clear_flg = 3;
			StartCoroutine(ClearEvent_03());
		}else if(this.clear_flg == 3){
			this.clear_flg = 4;
			StartCoroutine(ClearEvent_04());
		}else if(this.clear_flg == 4){
			this.clear_flg = 5;
			StartCoroutine(ClearEvent_05());
		}else if(this.clear_flg == 5){
			this.clear_flg = 6;
			StartCoroutine(MoveEnding());
		}
		if(this.st08_box_open[0].activeSelf){
			St08_Box_Open(false,false);
		}
		if(this.st08_cooler_open[0].activeSelf){
			St08_Cooler_Open(false,false);
		}
	}
	//他スクリーンに移動したときの演出
	public override void LocationEvent(int screen_num){
		base.LocationEvent(screen_num);
		switch(screen_num){
			case 6:
				if(this.move_flg == 0){
					this.move_flg = 1;
					UpscreenShow("Sc06_Snowman","upscreen");
					TextShow("Event_05",20);
				}
				break;
		}
	}
	//ペットボトルを取得
	public void GetBottle01(){
		this.st08_bottle_01.SetActive(false);
		ItemGet("item_bottle_01");
		UpscreenClose();
		UpscreenShow("item_bottle_01","item");
		TextShow("ItemEvent",0);
	}
	//手紙を読む
	IEnumerator GetLetter(){
		this.santa_flg = 1;
		this.st08_letter.SetActive(false);
		ItemUse("item_bottle_01");
		ItemGet("item_bottle_02",false);
		AudioController.Play("book_01");
		EventMode(true);
		UpscreenClose();
		UpscreenShow("item_letter_03","item");
		yield return new WaitForSeconds(1f);
		EventMode(false);
		TextShow("Event_01",0);
	}		
	//クーラーボックスを取得
	public void GetCooler(){
		this.st08_cooler.SetActive(false);
		ItemGet("item_cooler_01");
		UpscreenClose();
		UpscreenShow("item_cooler_01","item");
		TextShow("Item",2);
	}
	//ペットボトル(水)
	public void GetBottle03(){
		ItemGet("item_bottle_03");
		UpscreenClose();
		UpscreenShow("item_bottle_03","item");
		TextShow("Item",4);
	}
	//青い鍵
	public void GetKey03(){
		ItemGet("item_key_03");
		UpscreenClose();
		UpscreenShow("item_key_03","item");
		TextShow("Item",6);
	}
	//青い鍵
	public void GetKey04(){
		ItemGet("item_key_03");
		UpscreenClose();
		UpscreenShow("item_key_03","item");
		TextShow("Item",16);
	}
	//懐かしい紙
	public void GetLetterSet(){
		this.st08_letterset.SetActive(false);
		ItemGet("item_paper_01");
		UpscreenClose();
		UpscreenShow("item_paper_01","item");
		TextShow("Item",8);
	}
	//入手
	public void GetInk01(){
		ItemGet("item_ink_01");
		UpscreenChange("item_ink_01","upscreen");
	}
	//イカスミ
	public void GetInk02(){
		ItemGet("item_ink_02");
		UpscreenClose();
		UpscreenShow("item_ink_02","item");
		TextShow("Item",10);
	}
	//ボックス
	public void GetBox01(){
		st08_fukidashi.SetActive(true);
		ItemGet("item_box_04");
		UpscreenChange("item_box_04","upscreen");
	}
	//赤いリボン
	public void GetRibbon(){
		this.st08_ribbon.SetActive(false);
		ItemUse("item_box_04");
		ItemGet("item_box_05",false);
		ItemGet("item_ribbon_01");
		UpscreenClose();
		UpscreenShow("item_ribbon_01","item");
		TextShow("Item",12);	
	}
	//スカーフ
	public void GetScarf(){
		st08_fukidashi.SetActive(false);
		this.st08_scarf.SetActive(false);
		ItemUse("item_box_05");
		ItemUse("item_ribbon_01");
		ItemGet("item_scarf_01");
		UpscreenClose();
		UpscreenShow("item_scarf_01","item");
		TextShow("Item",14);
	}
	//シェルの使用
	public void UseShell(){
		if(base.screen.now_screen == 0||base.screen.now_screen == 4||base.screen.now_screen == 5){
			base.item.ItemStateNone();
			StartCoroutine(ComeDolphin());
		}else if(base.screen.now_screen == 9){
			base.item.ItemStateNone();
			StartCoroutine(ComeDolphin2());
		}else{
			base.item.ItemStateNone();
			UpscreenClose();
			UpscreenShow("TextUp","upscreen");
			TextShow("Common_01",14);
		}	
	}
	//捨てられていたペットボトルのゴミ
	public void UseBottle(){
		if(base.item.item_state.Contains("item_bottle_02")){
			ItemUse("item_bottle_02");
			StartCoroutine(BottleWater());
		}
	}
	//ペットボトル+水
	public void UseBottle03(){
		if(this.make_key == 1&&base.item.item_state.Contains("item_bottle_03")){//既に鍵を作っていた
			TextShow("Stage",6);
		}else if(base.item.item_state.Contains("item_bottle_03")){
			ItemUse("item_bottle_03");
			ItemGet("item_bottle_02",false);
			StartCoroutine(MakeKey());
		}else{//使用ミスの場合は教えてあげる
			TextShow("Stage",4);
		}
	}
	//氷の鍵の使用
	public void UseIceKey(){
		if(base.item.item_state.Contains("item_key_03")){
			ItemUse("item_key_03");
			StartCoroutine(PutIceKeyInCooler());
		}else if(st08_icekey_02.GetComponent<SpriteRenderer>().enabled){
			st08_icekey_02.GetComponent<SpriteRenderer>().enabled = false;
			GetKey04();
		}
	}
	//バッグのロックの使用
	public void UseIceKey02(){
		if(base.item.item_state.Contains("item_key_03")){
			ItemUse("item_key_03");
			ItemUse("item_bottle_02");
			ItemUse("item_bottle_03");
			ItemUse("item_cooler_01");
			StartCoroutine(OpenLockBag());
		}else{
			TextShow("Common_01",4);
		}
	}
	//紙の使用
	public void UseLetterSet(){
		if(base.item.item_state.Contains("item_paper_01")){
			this.santa_flg = 2;
			ItemUse("item_paper_01");
			UpscreenShow("TextUp","upscreen");
			TextShow("Event_02",0);
		}else{//失敗
			UpscreenShow("TextUp","upscreen");
			TextShow("Stage",0);
		}
	}
	//黒いイカスミの使用(タコ)
	public void UseInk01(){
		if(base.item.item_state.Contains("item_ink_01")){
			ItemUse("item_ink_01");
			UpscreenShow("TextUp","upscreen");
			TextShow("Event_03",0);
		}	
	}
	//イカスミの使用
	public void UseInk02(){
		if(base.item.item_state.Contains("item_ink_02")){
			this.santa_flg = 3;
			ItemUse("item_ink_02");
			UpscreenShow("TextUp","upscreen");
			TextShow("Event_04",0);
		}else{//失敗
			UpscreenShow("TextUp","upscreen");
			TextShow("Stage",10);
		}	
	}
	//スカーフの使用
	public void UseScarf(){
		if(base.item.item_state.Contains("item_scarf_01")){
			this.use_scafe = 1;
			ItemUse("item_scarf_01");
			TextShow("Event_05",0);
		}else if(this.use_scafe == 1){
			TextShow("Stage",32);
		}else{
			TextShow("Stage",14);
		}	
	}
	/// <summary>
	/// Public one-call entry points that start the keypad coroutines.
	/// </summary>
	public void InputAction01(int num){
		StartCoroutine(InputEvent01(num));
	}
	public void InputClear01(){
		StartCoroutine(OpenLockBox());
	}
	public void InputFaild01(){
		StartCoroutine(FaildEvent01());
	}
	/// <summary>
	/// Hides the pressed button's sprite and disables every button collider for 0.1 seconds, so no
	/// second press lands during the flash. The digit is forwarded only after the wait, including
	/// the check code 100 and the reset code 101.
	/// </summary>
	IEnumerator InputEvent01(int num){
		AudioController.Play("input_02");
		st08_input_btns[num].GetComponent<SpriteRenderer>().enabled = false;
		for(int i = 0; i < st08_input_btns.Length; i++){
			st08_input_btns[i].GetComponent<Collider>().enabled = false;
		}
		yield return new WaitForSeconds(0.1f);//0.1秒待機
		st08_input_btns[num].GetComponent<SpriteRenderer>().enabled = true;
		for(int j = 0; j < st08_input_btns.Length; j++){
			st08_input_btns[j].GetComponent<Collider>().enabled = true;
		}
		st08_input.TenkeyInput(num);
	}
	/// <summary>
	/// Holds EventMode for 1 second, then clears the keypad and shows the failure text.
	/// </summary>
	IEnumerator FaildEvent01(){
		EventMode(true);
		yield return new WaitForSeconds(1f);
		EventMode(false);
		st08_input.TenkeyReset();
		TextShow("Common_01",2);
	}
	/// <summary>
	/// For each face or arm array, hides every element and then shows one default. The default is
	/// index 0 for most arrays, index 2 for the bear face and index 3 for the santa arm, so that
	/// array needs at least four elements.
	/// </summary>
	public override void FaceArmReset(){
		for(int i = 0; i < base.screen.sc04_zou_face.Length; i++){
			base.screen.sc04_zou_face[i].SetActive(false);
		}
		base.screen.sc04_zou_face[0].SetActive(true);
		for(int i = 0; i < base.screen.sc04_mom_face.Length; i++){
			base.screen.sc04_mom_face[i].SetActive(false);
		}
		base.screen.sc04_mom_face[0].SetActive(true);
		for(int i = 0; i < base.screen.sc03_kangaru_face.Length; i++){
			base.screen.sc03_kangaru_face[i].SetActive(false);
		}
		base.screen.sc03_kangaru_face[0].SetActive(true);
		for(int i = 0; i < base.screen.sc07_bear_face.Length; i++){
			base.screen.sc07_bear_face[i].SetActive(false);
		}
		base.screen.sc07_bear_face[2].SetActive(true);
		for(int i = 0; i < base.screen.sc08_santa_face.Length; i++){
			base.screen.sc08_santa_face[i].SetActive(false);
		}
		base.screen.sc08_santa_face[0].SetActive(true);
		for(int i = 0; i < base.screen.sc08_octopus_face_02.Length; i++){
			base.screen.sc08_octopus_face_02[i].SetActive(false);
		}
		base.screen.sc08_octopus_face_02[0].SetActive(true);
		for(int i = 0; i < base.screen.sc08_dolphin_face.Length; i++){
			base.screen.sc08_dolphin_face[i].SetActive(false);
		}
		base.screen.sc08_dolphin_face[0].SetActive(true);
		for(int i = 0; i < base.screen.sc04_hamu_face.Length; i++){
			base.screen.sc04_hamu_face[i].SetActive(false);
		}
		base.screen.sc04_hamu_face[0].SetActive(true);
		for(int i = 0; i < base.screen.sc04_zou_arm.Length; i++){
			base.screen.sc04_zou_arm[i].SetActive(false);
		}
		base.screen.sc04_zou_arm[0].SetActive(true);
		for(int i = 0; i < base.screen.sc08_santa_arm.Length; i++){
			base.screen.sc08_santa_arm[i].SetActive(false);
		}
		base.screen.sc08_santa_arm[3].SetActive(true);
	}
	public void MapMove(int num){
		StartCoroutine(MapMoveEvent(num));
	}
	//箱の蓋の開閉
	public void St08_Box_Open(bool open,bool sound = true){
		if(sound){
			AudioController.Play("open_03");
		}
		st08_box_open[0].SetActive(open);
		st08_box_open[1].SetActive(!open);
	}	
	//クーラーボックスの蓋の開閉
	public void St08_Cooler_Open(bool open,bool sound = true){
		if(sound){
			AudioController.Play("open_03");
		}
		st08_cooler_open[0].SetActive(open);
		st08_cooler_open[1].SetActive(!open);
	}	
	/// <summary>
	/// Silently closes any open container on the upper screen, stops the SE category and plays the
	/// shell sound. It shows the dolphin for 1.5 seconds with a splash, then the map. ComeDolphin2
	/// does the same without the dolphin image and splash.
	/// </summary>
	IEnumerator ComeDolphin(){
		//スクリーン画面を閉じる
		if(up_screen.sc00_post_open[0].activeSelf){
			Sc00_Post_Open(false,false);
		}
		if(up_screen.sc00_drawer_open[0].activeSelf){
			Sc00_Drawer_Open(false,false);
		}
		if(up_screen.sc00_fauset_open[0].activeSelf){
			Sc00_Fauset_Open(false,false);
		}
		if(up_screen.sc02_door_open[0].activeSelf){
			Sc02_Door_Open(false,false);
		}
		if(up_screen.sc04_drawer_open[0].activeSelf){
			Sc04_Drawer_Open(false,false);
		}
		if(up_screen.sc08_bag_open[0].activeSelf){
			Sc08_Bag_Open(false,false);
		}
		if(up_screen.sc08_drawer_open[0].activeSelf){
			Sc08_Drawer_Open_01(false,false);
		}
		if(up_screen.sc08_drawer_open[2].activeSelf){
			Sc08_Drawer_Open_02(false,false);
		}
		AudioController.StopCategory("SE",0.0f);
		AudioController.Play("shell_01");
		UpscreenClose();
		EventMode(true);
		yield return new WaitForSeconds(1.5f);
		UpscreenShow("St08_Map_Dolphin","soundoff");
		AudioController.Play("splash_01");
		yield return new WaitForSeconds(1.5f);
		UpscreenClose();
		UpscreenShow("St08_Map","upscreen");
		EventMode(false);
		TextShow("Common_01",10);
	}		
	IEnumerator ComeDolphin2(){
		//スクリーン画面を閉じる
		if(up_screen.sc00_post_open[0].activeSelf){
			Sc00_Post_Open(false,false);
		}
		if(up_screen.sc00_drawer_open[0].activeSelf){
			Sc00_Drawer_Open(false,false);
		}
		if(up_screen.sc00_fauset_open[0].activeSelf){
			Sc00_Fauset_Open(false,false);
		}
		if(up_screen.sc02_door_open[0].activeSelf){
			Sc02_Door_Open(false,false);
		}
		if(up_screen.sc04_drawer_open[0].activeSelf){
			Sc04_Drawer_Open(false,false);
		}
		if(up_screen.sc08_bag_open[0].activeSelf){
			Sc08_Bag_Open(false,false);
		}
		if(up_screen.sc08_drawer_open[0].activeSelf){
			Sc08_Drawer_Open_01(false,false);
		}
		if(up_screen.sc08_drawer_open[2].activeSelf){
			Sc08_Drawer_Open_02(false,false);
		}
		AudioController.StopCategory("SE",0.0f);
		AudioController.Play("shell_01");
		UpscreenClose();
		EventMode(true);
		yield return new WaitForSeconds(1.5f);
		UpscreenClose();
		UpscreenShow("St08_Map","upscreen");
		EventMode(false);
		TextShow("Common_01",10);	
	}
	//目的地へ移動
	public IEnumerator MapMoveEvent(int num){
		switch(num){
			case 0:
				AudioController.StopMusic(1);
				AudioController.Play("btn_tap");
				UpscreenClose();
				yield return StartCoroutine(this.LocationFade(0));
				if(base.item.ItemHaving("item_key_03")){//鍵を作ったまま移動した場合
					this.make_key = 0;
					ItemUse("item_key_03");//鍵を消す
					UpscreenShow("TextUp","upscreen");
					TextShow("Stage",8);//セリフ
				}
				AudioController.PlayMusic("bgm01");
				break;
			case 1:
				AudioController.StopMusic(1);
				AudioController.Play("btn_tap");
				UpscreenClose();
				yield return StartCoroutine(this.LocationFade(4));
				if(item.ItemHaving("item_key_03")){//鍵を作ったまま移動した場合
					make_key = 0;
					ItemUse("item_key_03");//鍵を消す
					UpscreenShow("TextUp","upscreen");
					TextShow("Stage",8);//セリフ
				}
				AudioController.PlayMusic("bgm02");
				break;
			case 2:
				AudioController.StopMusic(1);
				AudioController.Play("btn_tap");
				UpscreenClose();
				yield return StartCoroutine(this.LocationFade(5));
				AudioController.PlayMusic("bgm03");
				break;
			case 3:
				AudioController.StopMusic(1);
				AudioController.Play("btn_tap");
				UpscreenClose();
				yield return StartCoroutine(this.LocationFade(9));
				if(base.item.ItemHaving("item_key_03")){//鍵を作ったまま移動した場合
					make_key = 0;
					ItemUse("item_key_03");//鍵を消す
					UpscreenShow("TextUp","upscreen");
					TextShow("Stage",8);//セリフ
				}
				AudioController.PlayMusic("bgm04");
				break;
			case 4:
				TextShow("Common_01",12);
				break;
		}
	}
	/// <summary>
	/// After the correct code, waits 1 second, shows the box view, hides the keypad and enables the
	/// collider on st08_box_open[1] so the lid can be tapped.
	/// </summary>
	IEnumerator OpenLockBox(){
		AudioController.Play("unlock_01");
		EventMode(true);
		yield return new WaitForSeconds(1f);
		EventMode(false);
		UpscreenClose();
		UpscreenShow("item_box_05","upscreen");
		TextShow("Common_01",0);
		this.st08_input_obj.SetActive(false);
		this.st08_box_open[1].GetComponent<Collider>().enabled = true;
	}	
	IEnumerator BottleWater(){
		AudioController.Play("water_02");
		EventMode(true);
		yield return new WaitForSeconds(2f);
		EventMode(false);
		AudioController.Stop("water_01");
		GetBottle03();
	}
	/// <summary>
	/// make_key is set before the waits. The first tween plays forward for 2 seconds, then reverses
	/// while the second plays forward for 1 second. The key is given after that, and the second
	/// tween is rewound so it can play again.
	/// </summary>
	IEnumerator MakeKey(){
		AudioController.Play("water_02");
		this.make_key = 1;
		EventMode(true);
		st08_icekey_01[0].GetComponent<TweenAlpha>().PlayForward();
		yield return new WaitForSeconds(2f);
		st08_icekey_01[0].GetComponent<TweenAlpha>().PlayReverse();
		st08_icekey_01[1].GetComponent<TweenAlpha>().PlayForward();
		yield return new WaitForSeconds(1f);
		EventMode(false);
		GetKey03();
		st08_icekey_01[1].GetComponent<TweenAlpha>().ResetToBeginning();
	}
	/// <summary>
	/// Removes st08_lock and enables the collider on the bag's [1] object so the bag can be opened.
	/// </summary>
	IEnumerator OpenLockBag(){
		AudioController.Play("unlock_01");
		EventMode(true);
		yield return new WaitForSeconds(1f);
		EventMode(false);
		TextShow("Common_01",0);
		this.st08_lock.SetActive(false);
		base.up_screen.sc08_bag_open[1].GetComponent<Collider>().enabled = true;
	}
	/// <summary>
	/// Swaps the octopus mouth objects, plays the tween forward for 2 seconds and back for 2
	/// seconds, then gives item_ink_02 and restores the mouth objects.
	/// </summary>
	IEnumerator InkSplash(){
		EventMode(true);
		base.screen.sc08_octopus_mouth_02.SetActive(false);
		st08_octopus_mouth[0].SetActive(true);
		yield return new WaitForSeconds(1f);
		AudioController.Play("air_01");
		st08_octopus_mouth[1].GetComponent<TweenAlpha>().PlayForward();
		yield return new WaitForSeconds(2f);
		st08_octopus_mouth[1].GetComponent<TweenAlpha>().PlayReverse();
		yield return new WaitForSeconds(2f);
		EventMode(false);
		GetInk02();
		base.screen.sc08_octopus_mouth_02.SetActive(true);
		st08_octopus_mouth[0].SetActive(false);
	}
	//スカーフ交換
	IEnumerator ScarfChange(){
		AudioController.Play("sewing_01");
		this.hamu_flg = 1;
		for(int i = 0; i < st08_opantsu.Length; i++){
			st08_opantsu[i].SetActive(false);
		}
		EventMode(true);
		yield return new WaitForSeconds(0.5f);
		st08_scarf_01.SetActive(false);
		yield return new WaitForSeconds(1.5f);
		st08_scarf_02[0].SetActive(true);
		st08_scarf_02[1].SetActive(true);
		EventMode(false);
		TextShow("Event_05",6);
	}
	/// <summary>
	/// Sets clear_flg to 1 so the next back press runs ClearEvent_02. It limits both screens and
	/// starts the top fade without waiting, while the bottom fade is awaited. It then frees the
	/// bottom limiter, brings the bottom back in 0.01 seconds and shows Clear_01 with new music.
	/// </summary>
	IEnumerator ClearEvent_01(){
		item.ItemBtnActive(true);
		ui.tool.action.obj.SetActive(true);
		clear_flg = 1;
		UpscreenClose();
		btn.top_limiter = true;
		btn.bottom_limiter = true;
		ScreenActive(false);
		//上画面をフェードアウト
		StartCoroutine(this.top_fade.FadeOut(2f, 1f));
		AudioController.StopMusic(2);
		//下画面をフェードアウト後情報表示
		yield return StartCoroutine(this.bottom_fade.FadeOut(2f,1f));
		this.btn.bottom_limiter = false;
		yield return StartCoroutine(this.bottom_fade.FadeIn(0.01f,0));
		AudioController.PlayMusic("bgm05");
		ScreenActive(true);
		UpscreenShow("TextUp","upscreen");
		TextShow("Clear_01",0);
	}
	IEnumerator ClearEvent_02(){
		yield return StartCoroutine(this.LocationFade(2,1.0f));
		UpscreenShow("TextUp","upscreen");
		TextShow("Clear_01",20);
	}
	/// <summary>
	/// Replays st08_screen three times, 0.3 seconds each, rewinding between runs so every shake
	/// starts from the beginning; ClearEvent_05 repeats this with different text.
	/// </summary>
	IEnumerator ClearEvent_03(){
		EventMode(true);
		AudioController.Play("shake_01");
		st08_screen.PlayForward();
		yield return new WaitForSeconds(0.3f);
		st08_screen.ResetToBeginning();
		st08_screen.PlayForward();
		yield return new WaitForSeconds(0.3f);
		st08_screen.ResetToBeginning();
		st08_screen.PlayForward();
		yield return new WaitForSeconds(0.3f);
		EventMode(false);	
		UpscreenShow("TextUp","upscreen");
		TextShow("Clear_02",0);
	}
	/// <summary>
	/// Runs ui.top_fade's FadeIn, turns st08_bigtree on and holds for 1 second, then runs FadeOut
	/// and waits 2 more seconds before the text.
	/// </summary>
	IEnumerator ClearEvent_04(){
		EventMode(true);
		yield return StartCoroutine(ui.top_fade.FadeIn(2f, 0));
		AudioController.Play("shake_02");
		st08_bigtree.SetActive(true);
		yield return new WaitForSeconds(1f);
		yield return StartCoroutine(ui.top_fade.FadeOut(2f, 1));
		yield return new WaitForSeconds(2f);
		EventMode(false);	
		UpscreenShow("TextUp","upscreen");
		TextShow("Clear_02",10);		
	}
	IEnumerator ClearEvent_05(){
		EventMode(true);
		AudioController.Play("shake_01");
		st08_screen.PlayForward();
		yield return new WaitForSeconds(0.3f);
		st08_screen.ResetToBeginning();
		st08_screen.PlayForward();
		yield return new WaitForSeconds(0.3f);
		st08_screen.ResetToBeginning();
		st08_screen.PlayForward();
		yield return new WaitForSeconds(0.3f);
		EventMode(false);	
		UpscreenShow("TextUp","upscreen");
		TextShow("Clear_02",20);	
	}
	/// <summary>
	/// Hides the screens and bottom tool and hides the banners, skipping the top banner when the
	/// use_terminal preference is "ios_tablet". It starts the clear upload without waiting for it,
	/// saves the stage and sets ads_limiter, then moves to the Ending scene behind the top fade.
	/// </summary>
	IEnumerator MoveEnding(){
		UpscreenClose();
		ScreenActive(false);
		base.ui.tool.bottom.obj.SetActive(false);
		if(PlayerPrefs.GetString ("use_terminal", string.Empty) != "ios_tablet") {
			AdExtension.Singleton<AdManager>.Instance.BannerHide(new string[]{"上段バナー"});
		}
		AdExtension.Singleton<AdManager>.Instance.BannerHide(new string[]{"下段バナー"});
		AdExtension.Singleton<AdManager>.Instance.BannerHide(new string[]{"下段バナーUP"});
		//クリア情報送信
		StartCoroutine(ui.clear.ServerSend());
		ui.clear.StageSave();
		ads_limiter = true;
		AudioController.StopMusic(2);
		yield return StartCoroutine(SceneMove("Ending",ui.top_fade.FadeIn(2,0)));
	}
	/// <summary>
	/// The key sprite shown here is what UseIceKey later checks to allow taking the key back; the
	/// lid is then closed with sound.
	/// </summary>
	IEnumerator PutIceKeyInCooler(){
		EventMode(true);
		st08_icekey_02.GetComponent<SpriteRenderer>().enabled = true;
		yield return new WaitForSeconds(0.5f);
		EventMode(false);
		St08_Cooler_Open(false);
		TextShow("Stage",16);
	}
}
