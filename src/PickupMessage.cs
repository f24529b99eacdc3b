/*
 * Shows a floating message for each pickup in the form "+amount name". The message rises a tenth
 * of the screen height over three seconds, then hides and moves back to its start height. A new
 * pickup first stops and resets any running tween, so only one message is ever shown. Known pickup
 * types get fixed display names, and other types show their enum name.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public partial class PickupMessage : MonoBehaviour
{
	public Text Message;

	private RectTransform rect;
	private float startY;
	private float tweenHeight;
	private Tween moveTween;

	void OnEnable()
	{
		EventManager.OnPickup += EventManager_OnPickup;
		rect = Message.GetComponent<RectTransform>();
		startY = rect.localPosition.y;
		// This is integer division, so both a 1080-pixel and a 1085-pixel screen give 108.
		tweenHeight = Screen.height / 10;
		Message.gameObject.SetActive(false);
	}

	void OnDisable()
	{
		EventManager.OnPickup -= EventManager_OnPickup;
	}

	void EventManager_OnPickup(PickupType type, float amount)
	{
		TweenReset();

		string displayName = type.ToString();
		switch (type)
		{
		case PickupType.Repair:
			displayName = "修复";
			break;
		case PickupType.Gold:
			displayName = "金子";
			break;
		case PickupType.Cash:
			displayName = "纸币";
			break;
		case PickupType.Torpedo:
			displayName = "鱼雷";
			break;
		case PickupType.Airstrike:
			displayName = "空袭";
			break;
		case PickupType.Flamethrower:
			displayName = "火焰喷射器";
			break;
		}

		Message.text = "+"+amount+" "+displayName;
		Message.gameObject.SetActive(true);

		moveTween = rect.DOLocalMoveY(startY+tweenHeight, 3).OnComplete(TweenReset);
	}

	void TweenReset()
	{
		if(moveTween != null)moveTween.Kill();

		Message.gameObject.SetActive(false);
		rect.localPosition = new Vector3(rect.localPosition.x, startY, 0);
	}
}
