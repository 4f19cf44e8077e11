/*
 * Shows the count of collected items. Setting ItemNum rewrites the text as count/max. Once the
 * count reaches the maximum, it fades out over five seconds and loads the clear scene.
 */
using UnityEngine.UI;
using UnityEngine;
using System.Collections;

public class ItemUI : SingletonMonoBehaviour<ItemUI> {
	[SerializeField]
	private Text itemNumText;
	private int itemNum;

	[SerializeField]
	private int maxItemNum = 25;

	[SerializeField]
	private string clearScene = "Clear";

	void Start () {
		ItemNum = 0;
		// Hidden right after the text is set to 0/max; Show makes it visible again.
		gameObject.SetActive(false);
	}
	public void Show() {
		gameObject.SetActive(true);
	}
	public int ItemNum {
		get {
			return itemNum;
		}
		set {
			itemNum = value;
			itemNumText.text = itemNum + "/" + maxItemNum;
			if (itemNum >= maxItemNum) {
				//jump to next scene
				StartCoroutine(ToClear());
			}
		}
	}

	IEnumerator ToClear() {
		SingletonMonoBehaviour<FadeUI>.Instance.Fade(0f, 1f, 5f);
		yield return new WaitForSeconds(5.0f);
		Application.LoadLevel(clearScene);
	}
}
