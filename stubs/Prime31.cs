// Stand-in for the phone plug-in's native dialogs (namespace Prime31): an alert that the host
// shows and the player answers, and the review prompt, store page and e-mail composer, which
// print what they would open.
using System;
using UnityEngine;

namespace Prime31
{
	public static class EtceteraAndroid
	{
		/// <summary>The open alert's title, message and buttons; null when none is open.</summary>
		public static string[] OpenAlert;

		private static string[] reviewButtons = new string[0];

		public static void showAlert(string title, string message, string positiveButton)
		{
			Open(title, message, positiveButton);
		}

		public static void showAlert(string title, string message, string positiveButton, string negativeButton)
		{
			Open(title, message, positiveButton, negativeButton);
		}

		private static void Open(params string[] alert)
		{
			OpenAlert = alert;
			Engine.Print("alert: " + string.Join(" | ", alert));
		}

		public static void askForReviewSetButtonTitles(string remindMeLater, string dontAskAgain, string rate)
		{
			reviewButtons = new string[] { remindMeLater, dontAskAgain, rate };
		}

		public static void askForReviewNow(string title, string message, bool isDebug)
		{
			Engine.Print("review prompt: " + title + " | " + message + " | " + string.Join(" | ", reviewButtons));
		}

		public static void openReviewPageInPlayStore(bool useAmazonAppStore)
		{
			Engine.Print("store review page: " + (useAmazonAppStore ? "amazon app store" : "play store"));
		}

		public static void showEmailComposer(string toAddress, string subject, string text, bool isHTML)
		{
			Engine.Print("e-mail: to " + toAddress + " | subject " + subject + " | " + text);
		}
	}

	public static class EtceteraAndroidManager
	{
		public static event Action<string> alertButtonClickedEvent;
		public static event Action alertCancelledEvent;

		/// <summary>The player taps one of the open alert's buttons.</summary>
		public static void AnswerAlert(string buttonText)
		{
			if (EtceteraAndroid.OpenAlert == null || Array.IndexOf(EtceteraAndroid.OpenAlert, buttonText, 2) < 0)
			{
				throw new ArgumentException("no open alert with the button " + buttonText);
			}
			EtceteraAndroid.OpenAlert = null;
			if (alertButtonClickedEvent != null)
			{
				alertButtonClickedEvent(buttonText);
			}
		}

		/// <summary>A new start of the app: no alert open, nobody listening.</summary>
		internal static void Reset()
		{
			EtceteraAndroid.OpenAlert = null;
			alertButtonClickedEvent = null;
			alertCancelledEvent = null;
		}

		/// <summary>The player dismisses the open alert.</summary>
		public static void CancelAlert()
		{
			if (EtceteraAndroid.OpenAlert == null)
			{
				throw new InvalidOperationException("no open alert");
			}
			EtceteraAndroid.OpenAlert = null;
			if (alertCancelledEvent != null)
			{
				alertCancelledEvent();
			}
		}
	}
}
