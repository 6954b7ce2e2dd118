/*
 * Wraps a C# Action as an Android global-layout listener, running it on each layout pass of the
 * observed view tree.
 */
using System;
using Android.Runtime;
using Android.Views;

namespace Quadevel
{
	class GlobalLayoutListener : Java.Lang.Object, ViewTreeObserver.IOnGlobalLayoutListener, IJavaObject, IDisposable
	{
		Action on_global_layout;

		public GlobalLayoutListener (Action onGlobalLayout)
		{ this.on_global_layout = onGlobalLayout; }

		public void OnGlobalLayout ()
		{ this.on_global_layout (); }
	}
}
