// Stand-in for the Prime31 plug-ins: EtceteraAndroid prints its alerts, web views and review prompt,
// and the host's answer to an open alert raises alertButtonClickedEvent with that button. AdMobAndroid
// stands in for the ad service: no ad ever arrives, so its events are never raised.
using System;
using UnityEngine;

namespace Prime31
{
	public static class EtceteraAndroid
	{
		public static void showAlert(string title, string message, string positiveButton)
		{
			EtceteraAndroidManager.Open(title, message, new[] { positiveButton });
		}

		public static void showAlert(string title, string message, string positiveButton, string negativeButton)
		{
			EtceteraAndroidManager.Open(title, message, new[] { positiveButton, negativeButton });
		}

		public static void showWebView(string url)
		{
			Engine.Print("web view", url);
		}

		public static void askForReview(int launchesUntilPrompt, int hoursUntilFirstPrompt, int hoursBetweenPrompts, string title, string message, bool isTestMode)
		{
			Engine.Print("review prompt", title + " / " + message);
		}
	}

	public static class EtceteraAndroidManager
	{
		public static event Action<string> alertButtonClickedEvent;

		static string[] buttons;

		internal static void Open(string title, string message, string[] alertButtons)
		{
			buttons = alertButtons;
			Engine.Print("alert", title + " / " + message + " [" + string.Join("] [", alertButtons) + "]");
		}

		/// <summary>
		/// Answers the open alert with one of its buttons; false when there is no such alert or button.
		/// </summary>
		public static bool Answer(string button)
		{
			if (buttons == null || Array.IndexOf(buttons, button) < 0) return false;
			buttons = null;
			if (alertButtonClickedEvent != null) alertButtonClickedEvent(button);
			return true;
		}

		internal static void Reset()
		{
			alertButtonClickedEvent = null;
			buttons = null;
		}
	}

	public static class AdMobAndroid
	{
		public static void requestInterstital(string interstitialUnitId)
		{
			Engine.Print("ad", "interstitial requested");
		}

		public static void displayInterstital()
		{
		}
	}

	public static class AdMobAndroidManager
	{
		public static event Action interstitialReceivedAdEvent;
		public static event Action interstitialDismissingScreenEvent;
		public static event Action interstitialLeavingApplicationEvent;

		internal static void Reset()
		{
			interstitialReceivedAdEvent = null;
			interstitialDismissingScreenEvent = null;
			interstitialLeavingApplicationEvent = null;
		}
	}
}
