/*
 * Acts as a static message hub. Each public static Action field is a slot that other code assigns
 * or combines handlers into, and each matching method invokes its slot with the given value. Every
 * raiser checks its slot for null first, so raising with no handler attached does nothing.
 * Handlers run synchronously on the caller's thread, in the order they were combined.
 */
using System;
using Android.Media;
using Android.Support.V4.Widget;


namespace Quadevel
{

	public class MessengingSystem
	{
		/// <summary>
		/// These are plain public fields rather than events, so any code can replace all handlers
		/// with = or clear them by assigning null. Use += and -= when several listeners share a
		/// slot.
		/// </summary>
		public static Action<Boolean> refreshEvent;
		public static Action<CategoryType> refreshCategoryEvent;
		public static Action<Boolean> languageChangedEvent;
		public static Action<Boolean> profileClickedEvent;
		public static Action<ViewAllFilterType> viewAllEvent;
		/// <summary>
		/// This is the only slot carrying a string, and FireSmsReceivedEvent passes it through
		/// unchanged.
		/// </summary>
		public static Action<String> smsReceivedEvent;
		public static Action<Boolean> purchasedEvent;
		public static Action<Boolean> subscriptionExpiredEvent;
		public static Action<Boolean> fileDownloadingEvent;
		public static Action<Boolean> activityChangedEvent;
		public static Action<Boolean> IAPServiceConnectedEvent;
		/// <summary>
		/// AudioFocus is the Android.Media enum, so handlers receive the focus change value itself.
		/// </summary>
		public static Action<AudioFocus> focusChangedEvent;
		public static Action<Boolean> fragmentResetEvent;
		public static Action<Boolean> searchPerformedEvent;
		public static Action<Boolean> filterSelectedEvent;
		public static Action<Boolean> facebookShareEvent;
		public static Action<Boolean> facebookInviteEvent;
		/// <summary>
		/// Passes the SwipeRefreshLayout object along with an int to each handler, so handlers act
		/// on that same refresher instance.
		/// </summary>
		public static Action<SwipeRefreshLayout, int> activityRefreshedEvent;
		public static Action<Boolean> playlistCreatedEvent;
		public static Action<Boolean> messageBoxOKEvent;
		public static Action<Boolean> messageBoxCancelEvent;
	
		public static void RefreshEvent(Boolean val)
		{
			if (refreshEvent != null)
				refreshEvent (val);
		}

		public static void FireActivityRefreshedEvent(SwipeRefreshLayout refresher, int val)
		{
			if (activityRefreshedEvent != null)
				activityRefreshedEvent (refresher, val);
		}

		/// <summary>
		/// Passes a CategoryType to refreshCategoryEvent handlers, unlike RefreshEvent, which
		/// passes only a Boolean to refreshEvent handlers.
		/// </summary>
		public static void RefreshCategoryEvent(CategoryType val)
		{
			if (refreshCategoryEvent != null)
				refreshCategoryEvent (val);
		}

		public static void SearchPerformed(Boolean val)
		{
			if (searchPerformedEvent != null)
				searchPerformedEvent (val);
		}

		public static void FilterSelected(Boolean val)
		{
			if (filterSelectedEvent != null)
				filterSelectedEvent (val);
		}

		public static void FacebookShareEvent(Boolean val)
		{
			if (facebookShareEvent != null)
				facebookShareEvent (val);
		}

		public static void FacebookInviteEvent(Boolean val)
		{
			if (facebookInviteEvent != null)
				facebookInviteEvent (val);
		}

		public static void FirePlaylistCreatedEvent(Boolean val)
		{
			if (playlistCreatedEvent != null)
				playlistCreatedEvent (val);
		}

		public static void MessageBoxOKSelected(Boolean val)
		{
			if (messageBoxOKEvent != null)
				messageBoxOKEvent (val);
		}

		public static void MessageBoxCancelSelected(Boolean val)
		{
			if (messageBoxCancelEvent != null)
				messageBoxCancelEvent (val);
		}

		public static void FireViewAllEvent(ViewAllFilterType val)
		{
			if (viewAllEvent != null)
				viewAllEvent (val);
		}

		public static void FireSmsReceivedEvent(String val)
		{
			if (smsReceivedEvent != null)
				smsReceivedEvent (val);
		}

		public static void FirePurchasedEvent(Boolean val)
		{
			if (purchasedEvent != null)
				purchasedEvent (val);
		}

		public static void FireSubscriptionExpiredEvent(Boolean val)
		{
			if (subscriptionExpiredEvent != null)
				subscriptionExpiredEvent (val);
		}

		public static void FireFileDownloadingEvent(Boolean val)
		{
			if (fileDownloadingEvent != null)
				fileDownloadingEvent (val);
		}

		public static void FireActivityChangedEvent(Boolean val)
		{
			if (activityChangedEvent != null)
				activityChangedEvent (val);
		}

		public static void FireIAPServiceConnectedEvent(Boolean val)
		{
			if (IAPServiceConnectedEvent != null)
				IAPServiceConnectedEvent (val);
		}

		public static void FireFocusChangedEvent(AudioFocus val)
		{
			if (focusChangedEvent != null)
				focusChangedEvent (val);
		}

		public static void FireLanguageChangedEvent(Boolean val)
		{
			if (languageChangedEvent != null)
				languageChangedEvent (val);
		}

		public static void FireProfileClickedEvent(Boolean val)
		{
			if (profileClickedEvent != null)
				profileClickedEvent (val);
		}
	}
}
