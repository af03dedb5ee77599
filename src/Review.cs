/*
 * Opens outside pages from a set of menu buttons. Start fills in the targets once. Each Pre method
 * first marks interstitial ads as excluded when ads are on, then has ReviewAction open the page
 * that matches its menu name.
 */
using UnityEngine;

public class Review : MonoBehaviour {

	public string     subject;
	string            twitter_url = string.Empty;
	string            review_url  = string.Empty;
	string            asobi_url   = string.Empty;
	public string     email       = "None";

	void Start() {
		twitter_url = "https://twitter.com/SampleStudio?lang=ja";
		review_url  = Act.ActData.GetString("reviewurl");
		asobi_url   = "https://apps.example/";
		email       = "support@studio.example";
		subject     = "ゆめの島：不具合報告"; // 件名に日本語入れる場合はURI エンコード必至
		// 件名を日本語で送りたいならば　以下の様にエンコード
		subject  = WWW.EscapeURL(subject).Replace("+", "%20");
		subject += "verandroid_101";
	}

	public void PreReview() {
		if (AdUtility.IsAd) AdInterstitial.IsExclusion = true;
		ReviewAction("Review");
	}

	public void PreAsobi() {
		if (AdUtility.IsAd) AdInterstitial.IsExclusion = true;
		ReviewAction("Asobi");
	}

	public void PreReport() {
		if (AdUtility.IsAd) AdInterstitial.IsExclusion = true;
		ReviewAction("Report");
	}

	public void PreTwitter() {
		if (AdUtility.IsAd) AdInterstitial.IsExclusion = true;
		ReviewAction("Twitter");
	}

	void ReviewAction(string menu) {
		switch (menu) {
			case "Review":
				//評価フィールドが開かれたか？
				if (PlayerPrefs.GetInt("ReviewFin") != 1) {
					PlayerPrefs.SetInt("ReviewFin", 1);
					//ブラウザ起動
					Application.OpenURL(review_url);
				} else if (PlayerPrefs.GetInt("ReviewFin") == 1) {
					Application.OpenURL(review_url);
				}
				break;
			case "Report":
				Application.OpenURL("mailto:" + email + "?subject=" + subject);
				break;
			case "Asobi":
				Application.OpenURL(asobi_url);
				break;
			case "Twitter":
				Application.OpenURL(twitter_url);
				break;
			default:
				break;
		}
	}
}
