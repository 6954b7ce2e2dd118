/*
 * Holds a Facebook app ID constant and a public static userToken string.
 */
using Android.Content;
using Android.App;
using Android.Support.V4.App;

namespace Quadevel
{
	public class Quadevel
	{
		const string FacebookAppId = "Your_Id_Here";
		public static string userToken;

		public static void LoginWithFacebook()
		{
			
		}
	}
}
