// Stand-in for the Facebook SDK binding (sign-in and sharing service): nobody signs in to
// Facebook here, and a share dialog reports success to its registered callback at once.
using Android.App;
using Android.Content;
using Xamarin.Facebook.Share;
using Xamarin.Facebook.Share.Model;

namespace Xamarin.Facebook
{
	public static class FacebookSdk
	{
		public static void SdkInitialize(Context applicationContext)
		{
		}
	}

	public class AccessToken : Java.Lang.Object
	{
		/// <summary>Always null: no Facebook sign-in happens here.</summary>
		public static AccessToken CurrentAccessToken
		{
			get { return null; }
		}

		public string Token { get; }
	}

	public interface ICallbackManager
	{
	}

	public static class CallbackManagerFactory
	{
		class CallbackManager : Java.Lang.Object, ICallbackManager
		{
		}

		public static ICallbackManager Create()
		{
			return new CallbackManager();
		}
	}

	public interface IFacebookCallback
	{
		void OnCancel();
		void OnError(FacebookException error);
		void OnSuccess(Java.Lang.Object result);
	}

	public class FacebookException : Java.Lang.Exception
	{
	}
}

namespace Xamarin.Facebook.Login
{
	// The app imports this namespace but takes nothing from it.
	public class LoginManager
	{
	}
}

namespace Xamarin.Facebook.Login.Widget
{
	// The app imports this namespace but takes nothing from it.
	public class LoginButton
	{
	}
}

namespace Xamarin.Facebook.Share
{
	public class SharerResult : Java.Lang.Object
	{
	}
}

namespace Xamarin.Facebook.Share.Model
{
	public abstract class ShareContent : Java.Lang.Object
	{
		public abstract class Builder : Java.Lang.Object
		{
			public ShareContent.Builder SetContentUrl(Android.Net.Uri contentUrl)
			{
				return this;
			}
		}
	}

	public class ShareLinkContent : ShareContent
	{
		public new class Builder : ShareContent.Builder
		{
			public ShareLinkContent Build()
			{
				return new ShareLinkContent();
			}
		}
	}
}

namespace Xamarin.Facebook.Share.Widget
{
	public class ShareDialog : Java.Lang.Object
	{
		IFacebookCallback callback;

		public ShareDialog(Activity activity)
		{
		}

		public ShareDialog(Android.Support.V4.App.Fragment fragment)
		{
		}

		/// <summary>Keeps the callback (null allowed) that Show reports to.</summary>
		public void RegisterCallback(ICallbackManager callbackManager, IFacebookCallback callback)
		{
			this.callback = callback;
		}

		/// <summary>The user shares the content at once: success goes to the registered callback.</summary>
		public void Show(ShareContent content)
		{
			if (callback != null)
				callback.OnSuccess(new SharerResult());
		}
	}
}
