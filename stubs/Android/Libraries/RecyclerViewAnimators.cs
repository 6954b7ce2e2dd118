// Stand-in for the RecyclerViewAnimators library (list item animations): plain, no animation runs.
using Android.Support.V7.Widget;
using Android.Views.Animations;

namespace RecyclerViewAnimators.Animators
{
	public class SlideInUpAnimator : RecyclerView.ItemAnimator
	{
		public SlideInUpAnimator(IInterpolator interpolator)
		{
		}
	}
}
