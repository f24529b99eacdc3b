/*
 * Fills a message dialog's title, text and button labels, and routes confirm and cancel clicks to
 * callbacks passed to Initialize. Initialize empties the old listeners and wraps each Action in a
 * UnityEvent. It then hooks every confirm and cancel button to fire its event, clear the events
 * and close the menu through MenuManager. MenuClose clears the events too, so a closed dialog
 * keeps no callbacks.
 */
using WelbeVel.Audio;
using System;
using UnityEngine;
using UnityEngine.Events;
using I2.Loc;
using UnityEngine.UI;

namespace WelbeVel.UI
{
	public partial class MessageMenu : MonoBehaviour, IMenuClose
	{
		public MessageType MessageType;
		public Text TitelText;
		public Text Text;
		public UIButton[] ConfirmButton;
		public UIButton[] CancelButton;
		public int MenuIndex;
		protected UnityEvent OnConformClick;
		protected UnityEvent OnCancelClick;

		public virtual string Titel
		{
			get
			{
				if (TitelText == null) return string.Empty;

				return TitelText.text;
			}
			set
			{
				if (TitelText == null) return;

				TitelText.text = value;
			}
		}

		public void SetConfirmButtonText(string text)
		{
			// Buttons without a Text are skipped, so a label can be set on dialogs that show icons
			// only.
			foreach (UIButton b in ConfirmButton)
				if (b.Text != null) b.Text.text = text;
		}

		public void SetCancelButtonText(string text)
		{
			foreach (UIButton b in CancelButton)
				if (b.Text != null) b.Text.text = text;
		}

		public virtual string Message
		{
			get
			{
				if (Text == null) return string.Empty;

				return Text.text;
			}
			set
			{
				if (Text == null) return;

				Text.text = value;
			}
		}

		public virtual void ConfirmButtonClick()
		{
			if (OnConformClick != null) OnConformClick.Invoke();

			MenuManager.Instance.CloseMenu(MenuIndex);
		}

		public virtual void CancelButtonClick()
		{
			if (OnCancelClick != null) OnCancelClick.Invoke();

			MenuManager.Instance.CloseMenu(MenuIndex);
		}

		protected virtual void ButtonCallBack(UIButton[] buttons, UnityEvent OnClick)
		{
			if (buttons == null) return;

			foreach (var button in buttons)
			{
				if (button == null)
					continue;

				button.onClick.AddListener(() => {
					if (OnClick != null) OnClick.Invoke();

					// Clearing after the invoke means each callback given to Initialize runs at
					// most once.
					ClearEvents();

					MenuManager.Instance.CloseMenu(MenuIndex);
				});
			}
		}

		public void MenuClose()
		{
			ClearEvents();
		}

		protected virtual void ClearEvents()
		{
			if (OnConformClick != null) OnConformClick.RemoveAllListeners();
			if (OnCancelClick != null) OnCancelClick.RemoveAllListeners();
		}

		/// <summary>
		/// Either Action may be null, because the wrapping listeners check before calling. The
		/// UnityEvents are created once and reused, and ClearEvents empties them first.
		/// </summary>
		public virtual void Initialize (Action onConformClick, Action onCancelClick)
		{
			ClearEvents ();

			OnConformClick = OnConformClick ?? new UnityEvent ();
			OnCancelClick = OnCancelClick ?? new UnityEvent ();

			OnConformClick.AddListener (() => {
				if (onConformClick != null) onConformClick ();
			});

			OnCancelClick.AddListener (() => {
				if (onCancelClick != null) onCancelClick ();
			});

			ButtonCallBack(ConfirmButton, OnConformClick);
			ButtonCallBack(CancelButton, OnCancelClick);
		}
	}
}
