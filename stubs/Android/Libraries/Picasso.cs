// Stand-in for the Square.Picasso library (image loading): a working replacement that shows the
// placeholder at once, downloads the URL in the background, then shows the URL on success or the
// error drawable on failure.
using System;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Android.Content;
using Android.Host;
using Android.Widget;

namespace Square.Picasso
{
	public class Picasso
	{
		static readonly HttpClient client = new HttpClient();
		// The latest request of each view: an older one that ends later is dropped, as Picasso cancels it.
		static readonly ConditionalWeakTable<ImageView, RequestCreator> latest = new ConditionalWeakTable<ImageView, RequestCreator>();

		static readonly Picasso shared = new Picasso();

		/// <summary>Results reach the views on the Device's UI thread, whatever the context.</summary>
		public static Picasso With(Context context)
		{
			return shared;
		}

		public RequestCreator Load(string path)
		{
			return new RequestCreator(this, path);
		}

		internal void Fetch(RequestCreator request, ImageView target)
		{
			latest.AddOrUpdate(target, request);
			Task.Run(async () => {
				bool loaded;
				try
				{
					using (HttpResponseMessage response = await client.GetAsync(request.path))
						loaded = response.IsSuccessStatusCode;
				}
				catch (Exception)
				{
					loaded = false;
				}

				Action show = () => {
					RequestCreator current;
					if (!latest.TryGetValue(target, out current) || current != request)
						return;
					if (loaded)
						target.ImageSource = request.path;
					else if (request.errorResId != 0)
						target.SetImageResource(request.errorResId);
				};
				Device.RunOnUiThread(show);
			});
		}
	}

	public class RequestCreator
	{
		readonly Picasso picasso;
		internal readonly string path;
		internal int placeholderResId;
		internal int errorResId;

		internal RequestCreator(Picasso picasso, string path)
		{
			this.picasso = picasso;
			this.path = path;
		}

		public RequestCreator Placeholder(int placeholderResId)
		{
			this.placeholderResId = placeholderResId;
			return this;
		}

		public RequestCreator Error(int errorResId)
		{
			this.errorResId = errorResId;
			return this;
		}

		public void Into(ImageView target)
		{
			if (placeholderResId != 0)
				target.SetImageResource(placeholderResId);
			picasso.Fetch(this, target);
		}
	}
}
