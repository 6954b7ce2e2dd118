/*
 * Sends HTTP requests asynchronously with RestSharp through one shared instance that is created on
 * first use. The public Get, Post and Delete methods forward to one of two private HttpASyncCall
 * overloads. These build a request with a 10-second timeout and add each Hashtable entry as a
 * parameter, turning nulls into "n/as" and stripping zero-width spaces. The response then goes to
 * the caller's callback. File upload and picture download have their own senders, and only the
 * upload resolves a relative path against PR_Config.Host through BuildURL. No method blocks, so
 * results arrive only through the callbacks.
 */
using System;
using System.Threading;
using System.Collections;
using RestSharp;

namespace Quadevel
{
    public class PR_Connector {

		/// <summary>
		/// Created on the first read of instance and reused afterwards.
		/// </summary>
		private static PR_Connector s_Instance;
		public static PR_Connector instance {
			get {
				if (s_Instance == null) {
					s_Instance = new PR_Connector ();
				}

				return s_Instance;
			}
		}

        /// <summary>
        /// The url is passed on as given and becomes the RestClient base; the trailing flag sent on
        /// is false here and true in HttpGetDirect.
        /// </summary>
        public void HttpGet(string url, Hashtable data, Func<RestSharp.IRestResponse, int> callbackFunction = null, bool bPlainUrl = false)
        {
			HttpASyncCall (JM_HttpType.GET, url, data, callbackFunction, false);
        }

		public void HttpGetDirect(string url, Hashtable data, Func<RestSharp.IRestResponse, int> callbackFunction = null)
		{
			HttpASyncCall (JM_HttpType.GET, url, data, callbackFunction, true);
		}

		public void HttpPost(string url, Hashtable data, Func<RestSharp.IRestResponse, int> callbackFunction = null, bool bPlainUrl = false)
		{
			HttpASyncCall (JM_HttpType.POST, url, data, callbackFunction, false);
		}

		public void HttpPostDirect(string url, Hashtable data, Func<RestSharp.IRestResponse, int> callbackFunction = null)
		{
			HttpASyncCall (JM_HttpType.POST, url, data, callbackFunction, true);
		}

		/// <summary>
		/// Adds a body and headers to the request; because bXML is not passed on, the call keeps
		/// the overload's default of false and the body goes out as JSON.
		/// </summary>
		public void HttpPostDirect(string url, Hashtable data, object body, Hashtable header, Func<RestSharp.IRestResponse, int> callbackFunction = null, bool bXML = false)
		{
			HttpASyncCall (JM_HttpType.POST, url, data, body, header, callbackFunction);
		}

		public void HttpDelete(string url, Hashtable data, Func<RestSharp.IRestResponse, int> callbackFunction = null)
		{
			HttpASyncCall (JM_HttpType.DELETE, url, data, callbackFunction, false);
		}

		public void HttpDeleteDirect(string url, Hashtable data, Func<RestSharp.IRestResponse, int> callbackFunction = null)
		{
			HttpASyncCall (JM_HttpType.DELETE, url, data, callbackFunction, true);
		}

		/// <summary>
		/// Forwards to HttpASyncCallFileUpload, which prefixes the url with PR_Config.Host.
		/// </summary>
		public void UploadFile(JM_HttpType type, string url, string fieldName, string fileName, string contentType, byte[] data, Hashtable parameters, Func<RestSharp.IRestResponse, int> callbackFunction) {
            HttpASyncCallFileUpload(type, url, fieldName, fileName, contentType, data, parameters, callbackFunction);
		}

        public void DownloadProfilePicture(string url, Func<RestSharp.IRestResponse, int> callbackFunction)
        {
            DownloadPicture(url, callbackFunction);
        }

        /// <summary>
        /// The request carries no resource of its own, so baseUrl must be the full address of the
        /// endpoint.
        /// </summary>
        private void HttpASyncCall(JM_HttpType type, string baseUrl, Hashtable data, Func<RestSharp.IRestResponse, int> callbackFunction, bool bPlainUrl = false)
        {
            var client = new RestClient(baseUrl);
            IRestRequest request = null;

			// A type outside these four cases leaves request null, and the Timeout line below
			// would then throw.
			switch (type) {
			case JM_HttpType.GET:
				request = new RestRequest (Method.GET);
				break;
			case JM_HttpType.POST:
				request = new RestRequest (Method.POST);
				break;
			case JM_HttpType.PUT:
				request = new RestRequest (Method.PUT);
				break;
			case JM_HttpType.DELETE:
				request = new RestRequest (Method.DELETE);
				break;
			}
            // RestSharp takes the timeout in milliseconds: 10000 is 10 seconds.
            request.Timeout = 10000;

			if (data != null) {
				foreach (DictionaryEntry dict in data) {
                    string value = "";
                    // A null value is sent as the string "n/as" instead of being skipped, so its
                    // key still reaches the server.
                    if (dict.Value == null)
                    {
                        value = "n/as";
                    }
                    else {
                        // U+200B is the zero-width space, which is removed from every value.
                        value = dict.Value.ToString().Replace("\u200B", "");
                    }

					// With RestSharp's default parameter type, GET sends these in the query string
					// and POST sends them as form fields.
					request.AddParameter (dict.Key.ToString(), value);
				}
			}

            if (!PR_Config.bReleaseVersion)
            {
                Console.WriteLine(baseUrl);
            }

            //Response
            EventWaitHandle Wait = new AutoResetEvent(false);
            // ExecuteAsync returns at once; the lambda runs later on a RestSharp thread, after a
            // response or a failure.
            client.ExecuteAsync(request, response =>
            {
                // Only Completed is logged conditionally; Error and every other status, such as
                // TimedOut or Aborted, always print ErrorMessage.
                if (response.ResponseStatus == RestSharp.ResponseStatus.Completed)
                {
                    if (!PR_Config.bReleaseVersion)
                    {
                        Console.WriteLine("Response Status was : " + response.ResponseStatus);
                    }
                    Wait.Set();
                }
                else if (response.ResponseStatus == RestSharp.ResponseStatus.Error)
                {
                    Console.WriteLine("Response error : " + response.ErrorMessage);
                    Wait.Set();
                }
                else
                {
                    Console.WriteLine("Response error : " + response.ErrorMessage);
                    Wait.Set();
                }

                //function that you want to get called when you request the end point
                if (callbackFunction != null)
                {
                    // The callback runs for every status, timeouts included, so callers must check
                    // ResponseStatus themselves; its int result is discarded.
                    callbackFunction.Invoke(response);
                }
            });

            return;

        }

		/// <summary>
		/// Works like the overload above, adding an optional request body and extra headers after
		/// the parameters.
		/// </summary>
		private void HttpASyncCall(JM_HttpType type, string baseUrl, Hashtable data, object body, Hashtable header, Func<RestSharp.IRestResponse, int> callbackFunction, bool bXML = false)
		{
            var client = new RestClient(baseUrl);
			IRestRequest request = null;

			switch (type) {
			case JM_HttpType.GET:
				request = new RestRequest (Method.GET);
				break;
			case JM_HttpType.POST:
				request = new RestRequest (Method.POST);
				break;
			case JM_HttpType.PUT:
				request = new RestRequest (Method.PUT);
				break;
			case JM_HttpType.DELETE:
				request = new RestRequest (Method.DELETE);
				break;
			}
            request.Timeout = 10000;

			if (data != null) {
				foreach (DictionaryEntry dict in data) {
                    string value = "";
                    if (dict.Value == null)
                    {
                        value = "n/as";
                    }
                    else {
                        value = dict.Value.ToString().Replace("\u200B", "");
                    }

                    request.AddParameter(dict.Key.ToString(), value);
				}
			}

			// A null body sends no body at all, whatever the format flag is.
			if (body != null) {
				if (bXML) {
					// With bXML the body object goes out as the raw XML request body instead of
					// being serialised.
					request.AddParameter("application/xml", body, ParameterType.RequestBody);
				}
				else 
				{
					// RestSharp serialises the object to JSON and sets the matching content type.
					request.RequestFormat = DataFormat.Json;
					request.AddBody (body);
				}
			}

			// Header values are not given the "n/as" substitute, so each value in header must be
			// non-null or ToString throws.
			if (header != null) {
				foreach (DictionaryEntry dict in header) {
					request.AddHeader (dict.Key.ToString(), dict.Value.ToString ());
				}
			}

			if (!PR_Config.bReleaseVersion)
			{
				Console.WriteLine(baseUrl);
			}

            //Response
		    EventWaitHandle Wait = new AutoResetEvent(false);
            // The callback handling matches the other overload: status logging first, then the
            // callback for every outcome.
            client.ExecuteAsync(request, response =>
            {
                if (response.ResponseStatus == RestSharp.ResponseStatus.Completed)
                {
                    if (!PR_Config.bReleaseVersion)
                    {
                        Console.WriteLine("Response Status was : " + response.ResponseStatus);
                    }
                    Wait.Set();
                }
                else if (response.ResponseStatus == RestSharp.ResponseStatus.Error)
                {
                    Console.WriteLine("Response error : " + response.ErrorMessage);
                    Wait.Set();
                }
                else
                {
                    Console.WriteLine("Response error : " + response.ErrorMessage);
                    Wait.Set();
                }

                //function that you want to get called when you request the end point
                if (callbackFunction != null)
                {
                    callbackFunction.Invoke(response);
                }
            });

            return;
		}

        /// <summary>
        /// This is the one public sender; the callback receives every outcome, including errors.
        /// </summary>
        public void HttpASyncCallFileUpload(JM_HttpType type, string baseUrl, string fieldName, string fileName, string contentType, byte[] data, Hashtable parameters, Func<RestSharp.IRestResponse, int> callbackFunction)
        {
            // No base URL is set because the request itself carries the full URL from BuildURL.
            var client = new RestClient();
            IRestRequest request = null;

            // bPlainUrl is false, so the result is "<Host>/" + baseUrl, and null data adds no
            // query string.
            string url = BuildURL(type, baseUrl, null, false);
            // Only POST and PUT are handled; any other type leaves request null and AddFile
            // throws.
            switch (type)
            {
                case JM_HttpType.POST:
                    request = new RestRequest(url, Method.POST);
                    break;
                case JM_HttpType.PUT:
                    request = new RestRequest(url, Method.PUT);
                    break;
            }

            // The bytes go out as a multipart file part named fieldName, with the given file name
            // and content type.
            request.AddFile(fieldName, data, fileName, contentType);
            if (parameters != null)
            {
                // Extra form fields get the same treatment as in HttpASyncCall: null becomes
                // "n/as" and zero-width spaces are removed.
                foreach (DictionaryEntry dict in parameters)
                    request.AddParameter(dict.Key.ToString(), dict.Value == null ? "n/as" : dict.Value.ToString().Replace("\u200B", ""));
            }

            //Response
            client.ExecuteAsync(request, response =>
            {
                // Every status reaches the callback, timeouts and aborts included.
                if (response.ResponseStatus == RestSharp.ResponseStatus.Error)
                {
                    //function that you want to get called when you request the end point
                    if (callbackFunction != null)
                    {
                        callbackFunction.Invoke(response);
                    }
                }
                else {
					if (callbackFunction != null)
					{
						callbackFunction.Invoke (response);
					}
				}
            });
            return;
        }

        /// <summary>
        /// Takes url unchanged as an absolute address, without the Host prefix.
        /// </summary>
        private void DownloadPicture(string url, Func<RestSharp.IRestResponse, int> callbackFunction = null)
        {
            var client = new RestClient();
            IRestRequest request = null;

            // The picture is fetched with POST, and every status reaches the callback, as for
            // uploads.
            request = new RestRequest(url, Method.POST);

            //Response
            client.ExecuteAsync(request, response =>
            {
                if (response.ResponseStatus == RestSharp.ResponseStatus.Error)
                {
                    //function that you want to get called when you request the end point
                    if (callbackFunction != null)
                    {
                        callbackFunction.Invoke(response);
                    }
                }
                else
                {
                    if (callbackFunction != null)
                    {
                        callbackFunction.Invoke(response);
                    }
                }
            });
            return;
        }

        /// <summary>
        /// Example: for baseUrl "songs", GET and data {id=5}, the result is
        /// "&lt;Host&gt;/songs?id=5". Hashtable order is not defined, so with several entries the
        /// order of the parameters can vary.
        /// </summary>
        private string BuildURL(JM_HttpType type, string baseUrl, Hashtable data, bool bPlainUrl)
        {
            string host = PR_Config.Host;
            string url = host + "/";
            if (bPlainUrl)
    	         url = "";
            url += baseUrl;

            // Only GET puts data into the URL; for other types data is ignored here.
            if (type == JM_HttpType.GET)
            {
                if (data != null)
                {
                    int i = 0;
                    foreach (DictionaryEntry dict in data)
                    {
                        if (i == 0)
                        {
                            // Keys and values are joined without encoding each part; the escape
                            // step below leaves ?, & and = alone, so a value that holds & or =
                            // changes the parameters.
                            url += "?" + dict.Key + "=" + dict.Value;
                        }
                        else {
                            url += "&" + dict.Key + "=" + dict.Value;
                        }

                        i++;
                    }
                }
            }

            // CRLF becomes LF before escaping, so a line break escapes to %0A instead of %0D%0A.
            url = url.Replace("\r\n", "\n");
            // EscapeUriString leaves # as is, so it is replaced explicitly: "a#b" becomes "a%23b"
            // and is not treated as a fragment.
            url = Uri.EscapeUriString(url).Replace("#", "%23");

            // Written whatever the value of PR_Config.bReleaseVersion.
            Console.Out.WriteLine("URL : " + url);
            return url;
        }

        /// <summary>
        /// Like BuildURL, but without the host prefix, and every GET also gets a timestamp
        /// parameter, so no two calls made at different seconds produce the same URL.
        /// </summary>
        private string BuildDirectURL(JM_HttpType type, string url, Hashtable data)
        {
            if (type == JM_HttpType.GET)
            {
                if (data != null)
                {
                    int i = 0;
                    foreach (DictionaryEntry dict in data)
                    {
                        if (i == 0)
                        {
                            url += "?" + dict.Key + "=" + dict.Value;
                        }
                        else {
                            url += "&" + dict.Key + "=" + dict.Value;
                        }

                        i++;
                    }

                    // DateTime.ToString uses the current culture's format, which can hold spaces
                    // and slashes; the escape step turns spaces into %20 but leaves slashes as
                    // they are.
                    url += "&timestamp=" + DateTime.UtcNow.ToString();
                }
                else {
                    url += "?timestamp=" + DateTime.UtcNow.ToString();
                }

            }

            url = url.Replace("\r\n", "\n");
            url = Uri.EscapeUriString(url).Replace("#", "%23");

            return url;
        }

		/// <summary>
		/// Ignores its argument and returns 0.
		/// </summary>
		protected int callbackDefault(Func<RestSharp.IRestResponse, int> response) {
			return 0;
		}

        private bool IsConnectedToInternet()
        {
            return false; 
        }
    }
}
