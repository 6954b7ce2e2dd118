// Replacement of the news API server: starts it on http://localhost:8080/ and keeps it running until the process is killed.
using System;
using System.Threading;

namespace QuadevelServer
{
	public static class Program
	{
		public static void Main (string[] args)
		{
			NewsServer.Start ();
			Console.WriteLine ("News API replacement listening on http://localhost:8080/");
			Thread.Sleep (Timeout.Infinite);
		}
	}
}
