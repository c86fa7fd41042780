/*
 * Every public show method funnels into Show, which fills the four texts and stores the accept and
 * cancel callbacks, or queues a call to itself when the view is already open. Closing hides the
 * view before running the callback, then replays the oldest queued dialog only if that callback
 * has not opened another one. Most texts come from localized keys through Localized.
 */
using System;
using System.Collections.Generic;
using Fillword.Utils;
using Fillwords.Models;
using Fillwords.Utils;
using Fillwords.Utils.Localization;
using Fillwords.Utils.Share;
using UnityEngine;
using UnityEngine.UI;

namespace Fillwords.Controllers.Dialogs
{
	/// <summary>
	/// Shows one dialog at a time; a dialog asked for while another is open waits until it closes.
	/// The accept and cancel buttons close it and run their callbacks.
	/// </summary>
	public class DialogsManager : Singleton<DialogsManager>
	{
		public GameObject dialogView;
		public Text titleText;
		public Text messageText;
		public Text acceptButtonText;
		public Text cancelButtonText;

		/// <summary>
		/// Each entry is a closure that calls Show again with the same arguments; entries are
		/// replayed first in, first out.
		/// </summary>
		private readonly Queue<Action> _waitingDialogs = new Queue<Action>();
		private Action _onAccept;
		private Action _onCancel;

		public void ShowInfoDialog(string title, string message)
		{
			// A null cancel text hides the cancel button, and with null callbacks the accept
			// button only closes the dialog.
			Show(title, message, Localized("Dialog.Ok"), null, null, null);
		}

		public void ShowRequestDialog(string title, string message, string acceptText, Action onAccept, Action onCancel)
		{
			Show(title, message, acceptText, Localized("Dialog.Cancel"), onAccept, onCancel);
		}

		public void ShowTutorialInfoDialog(string message, string buttonText, Action onClose)
		{
			// Empty title and a single button; onClose runs when that button is accepted.
			Show(string.Empty, message, buttonText, null, onClose, null);
		}

		public void ShowReceiveHintsDialog(int amount, Action onClose)
		{
			Show(Localized("Dialog.ReceiveHints.Title"), string.Format(Localized("Dialog.ReceiveHints.Message"), amount),
				Localized("Dialog.Ok"), null, onClose, null);
		}

		public void ShowRateAppDialog()
		{
			ShowRequestDialog(Localized("Dialog.RateApp.Title"), Localized("Dialog.RateApp.Message"), Localized("Dialog.RateApp.AcceptButton"),
				() => RateAppDialogController.OnAnswered(true), () => RateAppDialogController.OnAnswered(false));
		}

		/// <summary>
		/// Posting on the VK wall gives hints and stamps the post date that OnHintClick reads.
		/// </summary>
		public void ShowVkPostHintBonusDialog()
		{
			// The same Consts.SocialPostHintsBonus fills the message and is added to the hints, so
			// the shown and granted amounts match; nothing is granted when PostToVkWall returns
			// false.
			ShowRequestDialog(Localized("Dialog.VkPost.Title"), string.Format(Localized("Dialog.VkPost.Message"), Consts.SocialPostHintsBonus),
				Localized("Dialog.VkPost.AcceptButton"), () =>
				{
					if (DeviceShare.PostToVkWall(Localized("VkPost.Text")))
					{
						PlayerSettings.Instance.HintsAmount += Consts.SocialPostHintsBonus;
						PlayerSettings.Instance.LastSocialMessagePostDate = DateTime.Now;
						PurchasesController.UpdateAllHintsAmountText();
					}
				}, null);
		}

		public void OnAcceptClick()
		{
			Close(_onAccept);
		}

		public void OnCancelClick()
		{
			Close(_onCancel);
		}

		private void Show(string title, string message, string acceptText, string cancelText, Action onAccept, Action onCancel)
		{
			// The view's own active flag is the only "dialog open" state this class checks.
			if (dialogView.activeSelf)
			{
				_waitingDialogs.Enqueue(() => Show(title, message, acceptText, cancelText, onAccept, onCancel));
				return;
			}
			titleText.text = title;
			messageText.text = message;
			acceptButtonText.text = acceptText;
			cancelButtonText.text = cancelText ?? string.Empty;
			// With no cancel text the cancel button is hidden, so its click cannot reach
			// _onCancel.
			cancelButtonText.gameObject.SetActive(cancelText != null);
			// Overwriting the previous callbacks is safe here because the view is closed at this
			// point.
			_onAccept = onAccept;
			_onCancel = onCancel;
			dialogView.SetActive(true);
		}

		private void Close(Action callback)
		{
			// The view is hidden before the callback, so a callback that calls Show opens its
			// dialog at once instead of queuing it.
			dialogView.SetActive(false);
			if (callback != null)
			{
				callback();
			}
			// If the callback opened a dialog, the queue waits: with B queued, accepting A whose
			// callback shows C opens C, and B follows when C closes.
			if (!dialogView.activeSelf && _waitingDialogs.Count > 0)
			{
				_waitingDialogs.Dequeue()();
			}
		}

		private static string Localized(string key)
		{
			return LocalizedStringHelper.Instance.LocalizedString(key);
		}
	}
}
