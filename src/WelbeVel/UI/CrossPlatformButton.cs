/*
 * A UI Button that also drives a CrossPlatformInput virtual button named after its buttonInput
 * value. It tints every Graphic under its target graphic, not only the target. Awake registers the
 * virtual button, or reuses one already registered under that name, so buttons with the same input
 * share it; pointer events then press and release it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityStandardAssets.CrossPlatformInput;

namespace WelbeVel.UI{
	public class CrossPlatformButton : Button
	{
		public ButtonInputs buttonInput;

		private CrossPlatformInputManager.VirtualButton virtualButton;

		protected override void Awake()
		{
			if(!CrossPlatformInputManager.ButtonExists(buttonInput.ToString()))
			{
				virtualButton = new CrossPlatformInputManager.VirtualButton(buttonInput.ToString());
				CrossPlatformInputManager.RegisterVirtualButton(virtualButton);
			}
			else virtualButton = CrossPlatformInputManager.VirtualButtonReference(buttonInput.ToString());
			base.Awake();
		}

		public override void OnPointerDown(PointerEventData eventData)
		{
			base.OnPointerDown(eventData);
			// For Space, only the button-down flag is set; this class never marks it pressed or
			// released.
			if (buttonInput != ButtonInputs.Space) virtualButton.Pressed();
			CrossPlatformInputManager.SetButtonDown(buttonInput.ToString());
		}



		public override void OnPointerUp(PointerEventData eventData)
		{
			base.OnPointerUp(eventData);
			if (buttonInput != ButtonInputs.Space) virtualButton.Released();
		}

			
		protected override void DoStateTransition(SelectionState state, bool instant)
		{
			Color tintColor;
			switch (state)
			{
				case SelectionState.Normal:
					tintColor = colors.normalColor;
					break;
				case SelectionState.Highlighted:
					tintColor = colors.highlightedColor;
					break;
				case SelectionState.Pressed:
					tintColor = colors.pressedColor;
					break;
				case SelectionState.Disabled:
					tintColor = colors.disabledColor;
					break;
				default:
					// Any state not listed falls back to black.
					tintColor = Color.black;
					break;
			}

			if (gameObject.activeInHierarchy)
			{
				// Only the ColorTint transition is handled; other transition modes leave the
				// graphics as they are.
				switch (transition)
				{
					case Transition.ColorTint:
						ColorTween(tintColor * colors.colorMultiplier, instant);
						break;
				}
			}
		}

		private UnityEngine.UI.Graphic[] m_graphics;

		protected UnityEngine.UI.Graphic[] Graphics
		{
			get
			{
				// Collected once on first use, so graphics added under the target later are not
				// tinted.
				if (m_graphics == null)
					m_graphics = targetGraphic.transform.GetComponentsInChildren<UnityEngine.UI.Graphic>();
				return m_graphics;
			}
		}

		private void ColorTween(Color targetColor, bool instant)
		{
			// Checked before touching Graphics, because that getter dereferences targetGraphic.
			if (targetGraphic == null)
				return;

			for(int i = 0; i < Graphics.Length; i ++)
				Graphics[i].CrossFadeColor(targetColor, instant ? 0f : colors.fadeDuration, true, true);
		}
	}
}
