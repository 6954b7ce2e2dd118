/*
 * Keeps text files in the folder for Environment.SpecialFolder.Personal for offline reuse of data.
 * ClearData and AddToOfflineCache work on plain file names in that folder, whereas the save, load
 * and existence helpers turn a URL into a file name through UrlShortener.Decode followed by
 * ".data". SyncAllOfflineCaches goes on to PR_Resource.CheckInternetConnection only when a sync is
 * needed and a user is logged in.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;
using Advexp.Settings;
using RestSharp;

namespace Quadevel
{
	public class PR_OfflineCacheManager {

        /// <summary>
        /// Computed once when the type is first used; the trailing "/" lets file names be appended
        /// directly.
        /// </summary>
        private static string filePath = GetApplicationPath();

		private int scale = 1;

		private Hashtable profileCacheMap;

		public static void ClearData(string fileName) {
			// Writing "" empties the file and creates it if it is missing.
			File.WriteAllText (filePath + fileName, "");
		}


		public static void AddToOfflineCache(string fileName, string strData) {

			using (FileStream stream = new FileStream (filePath + fileName, FileMode.Append, FileAccess.Write))
			using (var writer = new StreamWriter (stream))
			{
				// Each entry is followed by a comma and a newline: appending "a" and then "b"
				// leaves "a,\nb,\n".
				writer.WriteLine(strData + ",");
                writer.Close();
			}
		}

		public static void SyncAllOfflineCaches() {
			// Both conditions must hold before the connection check runs with
			// CallBackSyncOfflineCaches as its callback.
			if (PR_Profile.NeedSync) {
				if (PR_User.LoggedIn) {
					PR_Resource.CheckInternetConnection (CallBackSyncOfflineCaches);
				}
			}
		}

		public static void SyncLevels() {
		}

        public static bool HasDataExist(string url)
        {
            // The path becomes "<personal folder>/<decoded url>.data", the same form that
            // SaveDataToFile writes.
            url = UrlShortener.Decode(url).ToString() + ".data";
            string path = GetApplicationPath() + url;

            if (IsFileExist(path))
            {
                return true;
            }
           
			return false;
        }

        public static void SaveDataToFile(string fileName, string data)
        {
            fileName = UrlShortener.Decode(fileName).ToString() + ".data";
            // WriteAllText replaces any earlier content of the file.
            File.WriteAllText(GetApplicationPath() + fileName, data);
        }

        public static string LoadDataFromFile(string fileName)
        {
            fileName = UrlShortener.Decode(fileName).ToString() + ".data";
            string filePath = GetApplicationPath() + fileName;

            if (IsFileExist(filePath))
            {
                // A missing file gives "" after a log line, so callers cannot tell it apart from
                // an empty file.
                return File.ReadAllText(filePath, Encoding.UTF8);
            }

            Console.WriteLine("Requested file not existed : " + filePath);
            return "";
        }

		private static int CallBackSyncOfflineCaches(IRestResponse response) {
			return 0;
		}

        public static bool IsFileExist(string filePath) {
            return File.Exists(filePath);
        }

        public static string GetApplicationPath() {
            return System.Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "/";
        }
	}
}
