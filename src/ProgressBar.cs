/*
 * Copies LoadingScreen.Progress from the same GameObject into a fill bar and a percentage label;
 * the int cast truncates, so 0.456 shows as 45%.
 */
using UnityEngine;
using UnityEngine.UI;
using WelbeVel.LoadingScreen;

public partial class ProgressBar : MonoBehaviour {
	public Image Bar;
	public Text Text;

	private LoadingScreen ls;

	private void Start(){
		ls = this.GetComponent<LoadingScreen>();
	}
	private void Update(){
		if(Bar != null)
			Bar.fillAmount = ls.Progress;
		if(Text != null)
			Text.text = ((int)(ls.Progress * 100))+"%";
	}
}
