/*
 * Stores the label's starting text, sets its alpha to 200/255, and then runs a counter that cycles
 * 0, 1, 2, 3 every 0.5 s (a quarter of 2 s).
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public partial class LoadingText : MonoBehaviour {

	public Text textComponent;

	private string text;

	public void Start () {
		text = textComponent.text;
		StartCoroutine(loadingTextEffect(2f));
	}

	private IEnumerator loadingTextEffect (float waitTime) {
		int i = 0;
		textComponent.color = new Color(textComponent.color.r, textComponent.color.g, textComponent.color.b, 200f/255f);
		while (true) {
			yield return new WaitForSeconds(waitTime/4);
			if(i < 3)
			{
				i++;
			}else{
				i = 0;
			}
		}
	}

}
