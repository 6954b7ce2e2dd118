/*
 * Caches downloaded MP3s and text data as files in the ApplicationData folder. Each file is named
 * from UrlShortener.Decode of its URL plus .mp3 or .data. The MP3 helpers test for, delete one or
 * delete all cached tracks, while SaveDataToFile, HasDataExist and LoadDataFromFile store and read
 * text data the same way. Diagnostics print only when PR_Config.bReleaseVersion is false.
 */
using System;
using System.IO;
using System.Collections;

namespace Quadevel
{
	public class PR_CacheManager
	{
		//Public
		public static string strCachedCollection;

		//Private
		int scale = 1;
		private Hashtable profileCacheMap;
		/// <summary>
		/// This static initializer calls GetApplicationPath when the class is first used. ClearData
		/// truncates or creates this one file and leaves the cached .mp3 and .data files alone.
		/// </summary>
		static string fileName = GetApplicationPath() + "/engagements-caches.data";

		public static void ClearData()
		{
			File.WriteAllText (fileName, "");
		}

		public PR_CacheManager ()
		{

		}

		public static bool HasCachedMP3(string url)
		{
			url = UrlShortener.Decode(url).ToString() + ".mp3";
			string requestPath = (GetApplicationPath () + "/" + url);

			if (IsFileExist (requestPath)) {
				FileInfo mp3File = new FileInfo (requestPath);

				// Files of 1000 bytes or less count as incomplete: they are deleted and reported
				// as not cached. For example, a 512-byte file is removed and false is returned.
				if (mp3File.Length > 1000) {
					return true;
				} else {
					mp3File.Delete ();
				}
			}

			return false;
		}

		public static bool ClearCachedMP3()
		{
			var mp3Cached = new DirectoryInfo(GetApplicationPath());
			FileInfo[] Files = mp3Cached.GetFiles("*.mp3");

			foreach(FileInfo file in Files)
			{
				file.Delete ();
			}

			return true;
		}

		public static bool DestroyCachedMP3(string url)
		{
			if (HasCachedMP3 (url)) {
				string mp3 = (UrlShortener.Decode(url).ToString() + ".mp3");
				string requestPath = (GetApplicationPath () + "/" + mp3);
				File.Delete (requestPath);
				return true;
			}

			return false;
		}

		public static string GetMP3FromCache( string url)
		{
			// Returns only the file name, without the application folder that HasCachedMP3
			// prepends.
			url = UrlShortener.Decode(url).ToString() + ".mp3";

			return url;
	
		}

		public static bool HasDataExist(string url)
		{
			url = UrlShortener.Decode(url).ToString() + ".data";
			string requestPath = (GetApplicationPath () + "/" + url);

			if (IsFileExist (requestPath)) {
				return true;
			}

			return false;
		}

		public static void SaveDataToFile(string url, string data)
		{
			url = UrlShortener.Decode(url).ToString() + ".data";
			string storagePath = (GetApplicationPath () + "/" + url );

			File.WriteAllText (storagePath, data);
		}

		public static string LoadDataFromFile(string url)
		{
			url = UrlShortener.Decode(url).ToString() + ".data";
			string requestPath = (GetApplicationPath () + "/" + url);

			if (IsFileExist (requestPath)) {
				return File.ReadAllText (requestPath, System.Text.Encoding.UTF8);
			}

			if (PR_Config.bReleaseVersion == false)
				Console.WriteLine ("Requested file not existed : " + requestPath);

			// A missing file yields an empty string rather than null.
			return "";
		}

		public static bool IsFileExist(string filePath)
		{			
			if (PR_Config.bReleaseVersion == false)
				Console.Write ("Is File Exist : " + filePath);

			return File.Exists(filePath);
		}

		public static string GetApplicationPath()
		{
			return System.Environment.GetFolderPath (System.Environment.SpecialFolder.ApplicationData);
		}



	}

}
