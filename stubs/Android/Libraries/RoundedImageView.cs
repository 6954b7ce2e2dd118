// Stand-in for the RoundedImageView library (an image view drawn with round corners): plain, an
// ImageView as the stand-in host draws nothing.
using Android.Content;
using Android.Widget;

namespace ImageViews.Rounded
{
	public class RoundedImageView : ImageView
	{
		public RoundedImageView(Context context) : base(context)
		{
		}
	}
}
