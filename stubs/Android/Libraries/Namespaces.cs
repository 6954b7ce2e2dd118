// Stand-in for Android libraries whose namespaces the app imports but takes nothing from
// (recyclerview-animators binding, aspect-ratio image view).
namespace JP.Wasabeef.Recyclerview.Animators
{
	public class FadeInAnimator
	{
	}
}

namespace Com.Santalu.Aspectratioimageview
{
	public class AspectRatioImageView
	{
	}
}

namespace RecyclerViewAnimators.Utils
{
	public class ViewHelper
	{
	}
}
