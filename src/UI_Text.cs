/*
 * Writes tagged dialogue into a label. TextRebuild turns a text's tags into inline markup, and
 * TextLineSplit cuts the result at newlines. TextScrollShow feeds each line to TextScroll, which
 * adds one visible character per wait and reads wait markers as it goes; TextSkipShow puts the
 * whole text in at once. The shared coroutine field lets a new call or StopScroll stop a running
 * scroll, and text_completed goes false when a show begins and true when it ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UI_Text : MonoBehaviour {

	public UILabel    text_labels;		  //テキスト本体
	float             default_wait = 0.01f; //文字毎の待機時間
	public string     text_gimmic { get; set; }
	public bool       text_completed = true;
	public TextEvent  now_event { get; set; }
	public IEnumerator coroutine { get; set; }

	public IEnumerator TextScrollShow(UILabel label, TextEvent text_event, int text_num) {
		text_gimmic        = string.Empty;
		var    rebuild_text  = TextRebuild(text_event.parameters[text_num]);
		var temp_text = TextLineSplit(rebuild_text);

		label.text         = string.Empty;

		text_completed     = false;
		if (coroutine != null) StopCoroutine(coroutine);
		for (int i = 0; i < temp_text.Count; i++) {
			coroutine = TextScroll(label, temp_text[i]);
			yield return StartCoroutine(coroutine);
			// TextLineSplit removed the newlines, so one is put back between lines but not after
			// the last.
			if (i != temp_text.Count - 1) {
				label.text += "\n";
			}
		}
		text_completed = true;
	}
	/// <summary>
	/// テキストをスキップ表示
	/// </summary>
	public void TextSkipShow(UILabel label, TextEvent text_event, int text_num) {
		text_gimmic       = string.Empty;
		var rebuild_text = TextRebuild(text_event.parameters[text_num], true);

		label.text     = string.Empty;

		text_completed = false;
		if (coroutine != null) StopCoroutine(coroutine);
		label.text = rebuild_text;
		text_completed = true;

	}

	public void StopScroll() { if (coroutine != null) StopCoroutine(coroutine); }

	string TextRebuild(TextParameter param, bool skip = false) {
		string       source      = param.text;
		string       temp_target = string.Empty;
		string       temp_word   = string.Empty;
        var          replace     = new List<string>();
		var          word        = new List<string>();

		// A tag's target may be 'word/context': the word gets the markup, and the context is what
		// is searched for in the text. For 'wait/please wait' with code [w0.2], 'please wait'
		// becomes 'please [w0.2]wait[/w]'. Without a slash, the whole target is used for both.
		for (int i = 0; i < param.tags.Count; i++) {
			if (param.tags[i].target.Contains("/")) {
				int temp_num = param.tags[i].target.IndexOf("/");
				temp_target = param.tags[i].target.Substring(0, temp_num);
				temp_word   = param.tags[i].target.Substring(temp_num + 1);
			}
			else {
				temp_target = param.tags[i].target;
				temp_word   = param.tags[i].target;
			}

			// A code without '[' is not markup. It is stored in text_gimmic, so the last such tag
			// wins, and it changes no text.
			if (!param.tags[i].tag_code.Contains("[")) {
				//個別演出イベント
				text_gimmic = param.tags[i].tag_code;
				continue;
			}

			if (param.tags[i].tag_code.Contains("[w")) {
				//waitの置き換え
				if (!skip) {
					var temp_string = temp_target.Insert(0, param.tags[i].tag_code);
					temp_string = temp_string.Insert(temp_string.Length, "[/w]");
					replace.Add(temp_word);
					word.Add(temp_word.Replace(temp_target, temp_string));
				}
				continue;
			}

            //色付き文字
            string temp_color = string.Empty; 
			//文字色の置き換え
			if (param.tags[i].tag_code == "[FF0000]") temp_color = "[E34500]";
			else temp_color = param.tags[i].tag_code;

			// Colour tags wrap the word as [c]code word[-][/c]. One specific code is swapped for
			// another code before use.
			var temp_s = temp_target.Insert(0, "[c]" + temp_color);
			temp_s = temp_s.Insert(temp_s.Length, "[-][/c]");
			replace.Add(temp_word);
			word.Add(temp_word.Replace(temp_target, temp_s));
		}

		// Replacements run only after all tags are read, in tag order. Each Replace changes every
		// occurrence of its context.
		for (int i = 0; i < word.Count; i++) {
			if (word.Count != 0)
				source = source.Replace(replace[i], word[i]);
		}

		return source;
	}

	/// <summary>
	/// 改行コードでテキストを分割して格納
	/// </summary>
	List<string> TextLineSplit(string sprit_text) {
		//分析結果を格納するリスト変数
		var data = new List<string>();

		//改行コードを判定して文字列を分析
		while (sprit_text.IndexOf("\n") != -1) {
			int num = sprit_text.IndexOf("\n");

			data.Add(sprit_text.Substring(0, num));
			sprit_text = sprit_text.Remove(0, num + 1);
		}
		// The rest after the last newline is always added. So 'a\nb\n' gives 'a', 'b' and an empty
		// line, and text with no newline gives one entry.
		data.Add(sprit_text.Substring(0, sprit_text.Length));
		return data;
	}

	IEnumerator TextScroll(UILabel label, string scroll_text) {
		float wait_time = default_wait;

		for (int i = 0; i < scroll_text.Length; i++) {
			if (text_completed) break;
			//タグを判定する（タグ以外）
			if (scroll_text[i] == '[') {
				//タグ名を取得する
				string temp_text = scroll_text.Remove(0, i);
				// Everything from '[' to the next ']' is one tag. The index jumps to the tag's
				// last character so the loop resumes after it, and tags other than wait markers go
				// into the label whole, with no wait.
				string tag       = temp_text.Substring(0, temp_text.IndexOf("]") + 1);
				//タグの長さ分の(文字数-1)ずれる
				i = i + tag.Length - 1;

				//タグに応じた動作を実行
				if (tag.Contains("[w")) {
					//待機時間の操作
					var regex = new System.Text.RegularExpressions.Regex("[^0-9.]");
					// Keeps only digits and dots, so "[w0.5]" sets 0.5 seconds per character until
					// "[/w]", whatever the device's decimal separator. If parsing fails, TryParse sets
					// wait_time to 0.
					float.TryParse(regex.Replace(tag, string.Empty), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out wait_time);
				}
				else if (tag.Contains("[/w")) {
					//待機時間を元に戻す
					wait_time = default_wait;
				}
				else {
					//文字装飾を追加
					label.text = label.text + tag;
				}
			}
			else {
				//文字を追加
				label.text = label.text + scroll_text[i];
				yield return new WaitForSeconds(wait_time);
			}
		}
	}
}
