using System.Collections;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The clear panel, and the record of a cleared stage: saved in PlayerPrefs and sent to the server.
/// </summary>
public class UI_Clear : MonoBehaviour {

	public GameObject obj;

	public IEnumerator ClearShow() {
		obj.SetActive(true);
		yield return obj.GetComponent<UI_Fade>().FadeIn(1f);
	}

	public IEnumerator ClearHide_A() {
		yield return obj.GetComponent<UI_Fade>().FadeOut(1f);
		obj.SetActive(false);
	}

	/// <summary>
	/// Saves 1 under the stage scene's name, e.g. "Stage03".
	/// </summary>
	public void StageSave() {
		PlayerPrefs.SetInt(SceneManager.GetActiveScene().name, 1);
	}

	/// <summary>
	/// Posts the stage scene's name to the "serverurl" setting; nothing is sent when it is empty, and
	/// a failed send is left alone.
	/// </summary>
	public IEnumerator ServerSend() {
		string url = Act.ActData.GetString("serverurl");
		if (url == string.Empty) yield break;
		yield return new WWW(url, Encoding.UTF8.GetBytes("stage=" + WWW.EscapeURL(SceneManager.GetActiveScene().name)));
	}
}
