using UnityEngine;
using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;

namespace BraroRa
{
	/// <summary>
	/// Requests to the game's server. Its address is the setting GAME_SERVER_URL; unset, the game is
	/// offline: requests answer false and posts are dropped.
	/// </summary>
	public static class Utils
	{
		// The game's AES key; the server holds the same one.
		internal static readonly byte[] aKey_ = Encoding.ASCII.GetBytes("game-server-request-aes-key-32b!");

		public static string Base64UrlEncode(byte[] aData)
		{
			return Convert.ToBase64String(aData).TrimEnd('=').Replace('+', '-').Replace('/', '_');
		}

		/// <summary>
		/// AES-256-CBC; the random IV goes in front of the cipher text, all in Base64. The URL-safe
		/// form can go into a form field as it is.
		/// </summary>
		public static string EncryptAES(string sText, bool bUrlSafe)
		{
			using (Aes cAes = Aes.Create())
			{
				cAes.Key = aKey_;
				cAes.GenerateIV();
				byte[] aCipher = cAes.EncryptCbc(Encoding.UTF8.GetBytes(sText), cAes.IV);
				byte[] aData = new byte[cAes.IV.Length + aCipher.Length];
				cAes.IV.CopyTo(aData, 0);
				aCipher.CopyTo(aData, cAes.IV.Length);
				return bUrlSafe ? Base64UrlEncode(aData) : Convert.ToBase64String(aData);
			}
		}

		// Every server name the callers pass is the one at GAME_SERVER_URL.
		static string ServerUrl(string sServer)
		{
			string sUrl = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
			return string.IsNullOrEmpty(sUrl) ? null : sUrl;
		}

		static HttpWebRequest CreateRequest(string sUrl, string sPostData, bool bPost, int iTimeout)
		{
			HttpWebRequest cRequest = (HttpWebRequest)WebRequest.Create(bPost ? sUrl : sUrl + "?" + sPostData);
			cRequest.Timeout = iTimeout;
			if (bPost)
			{
				byte[] aBody = Encoding.UTF8.GetBytes(sPostData);
				cRequest.Method = "POST";
				cRequest.ContentType = "application/x-www-form-urlencoded";
				using (Stream cStream = cRequest.GetRequestStream())
				{
					cStream.Write(aBody, 0, aBody.Length);
				}
			}
			return cRequest;
		}

		/// <summary>
		/// Waits for the answer, trying up to iRetry times; true with the body and headers once the
		/// server answers.
		/// </summary>
		public static bool ReadWebString(string sServer, string sPostData, ref string sBody, ref string sHeader, bool bPost, int iRetry, int iTimeout)
		{
			string sUrl = ServerUrl(sServer);
			if (sUrl == null)
			{
				return false;
			}
			for (int i = 0; i < Math.Max(iRetry, 1); i++)
			{
				try
				{
					HttpWebRequest cRequest = CreateRequest(sUrl, sPostData, bPost, iTimeout);
					using (HttpWebResponse cResponse = (HttpWebResponse)cRequest.GetResponse())
					using (StreamReader cReader = new StreamReader(cResponse.GetResponseStream()))
					{
						sHeader = cResponse.Headers.ToString();
						sBody = cReader.ReadToEnd();
						return true;
					}
				}
				catch (WebException e)
				{
					Debug.Log(string.Format("! {0} not answered: {1}", sServer, e.Message));
				}
			}
			return false;
		}

		/// <summary>
		/// Sends without waiting; the callback gets the request as the result's AsyncState. An error
		/// in the callback is only logged, as it runs off the game's thread.
		/// </summary>
		public static void PostAsync(string sServer, string sPostData, bool bPost, int iTimeout, AsyncCallback cCallback)
		{
			string sUrl = ServerUrl(sServer);
			if (sUrl == null)
			{
				return;
			}
			try
			{
				HttpWebRequest cRequest = CreateRequest(sUrl, sPostData, bPost, iTimeout);
				cRequest.BeginGetResponse(cResult =>
				{
					try
					{
						cCallback(cResult);
					}
					catch (Exception e)
					{
						Debug.Log(string.Format("! {0} post failed: {1}", sServer, e.Message));
					}
				}, cRequest);
			}
			catch (WebException e)
			{
				Debug.Log(string.Format("! {0} post failed: {1}", sServer, e.Message));
			}
		}

		public static void SendLog(Hashtable cHash)
		{
			Hashtable cLog = new Hashtable(cHash);
			cLog["type"] = "log";
			string sBody = string.Format("data={0}", EncryptAES(JSON.JsonEncode(cLog), true));
			PostAsync("log", sBody, true, 3000, cResult => ((HttpWebRequest)cResult.AsyncState).EndGetResponse(cResult).Close());
		}
	}
}
