/*
 * Empty class with only a parameterless constructor.
 */
using Advexp.Settings;

namespace Quadevel
{
	public class PR_DownloadManager
	{
		public PR_DownloadManager () {
		}
	}
}
