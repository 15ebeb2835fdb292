// Stand-in for the game's server (not rebuilt): a plain server on loopback that answers the form
// field "data" that BraroRa.Utils posts, AES-encrypted JSON under the game's key. A receipt is
// refused unless a test's own call accepted it; payments are pending only where a test's own call
// added them; logs are kept.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using BraroRa;

public class GameServer : IDisposable
{
	readonly HttpListener cListener_ = new HttpListener();
	readonly HashSet<string> cAcceptedReceipts_ = new HashSet<string>();
	readonly List<Hashtable> cPayments_ = new List<Hashtable>();
	readonly List<Hashtable> cLogs_ = new List<Hashtable>();

	public string Url { get; private set; }

	// Starts on a free loopback port.
	public GameServer()
	{
		TcpListener cProbe = new TcpListener(IPAddress.Loopback, 0);
		cProbe.Start();
		int iPort = ((IPEndPoint)cProbe.LocalEndpoint).Port;
		cProbe.Stop();
		Url = string.Format("http://127.0.0.1:{0}/", iPort);
		cListener_.Prefixes.Add(Url);
		cListener_.Start();
		new Thread(Serve) { IsBackground = true }.Start();
	}

	//==================A test's own calls================
	public void AcceptReceipt(string receipt)
	{
		lock (this) cAcceptedReceipts_.Add(receipt);
	}

	public void AddPayment(string uid, string orderId, int value)
	{
		Hashtable cPayment = new Hashtable();
		cPayment["Itemtype"] = "ruby";
		cPayment["Value"] = value;
		cPayment["orderid"] = orderId;
		cPayment["uid"] = uid;
		lock (this) cPayments_.Add(cPayment);
	}

	public List<string> PendingOrders(string uid)
	{
		lock (this) return cPayments_.FindAll(p => (string)p["uid"] == uid).ConvertAll(p => (string)p["orderid"]);
	}

	public List<Hashtable> Logs
	{
		get { lock (this) return new List<Hashtable>(cLogs_); }
	}
	//==================A test's own calls end================

	void Serve()
	{
		while (cListener_.IsListening)
		{
			HttpListenerContext cContext;
			try
			{
				cContext = cListener_.GetContext();
			}
			catch (HttpListenerException)
			{
				return;
			}
			catch (ObjectDisposedException)
			{
				return;
			}
			try
			{
				string sAnswer;
				using (StreamReader cReader = new StreamReader(cContext.Request.InputStream))
				{
					sAnswer = Answer(cReader.ReadToEnd());
				}
				byte[] aBody = Encoding.UTF8.GetBytes(sAnswer);
				cContext.Response.ContentType = "application/json";
				cContext.Response.OutputStream.Write(aBody, 0, aBody.Length);
				cContext.Response.Close();
			}
			catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException)
			{
				// The caller, or the test ending, closed the connection before the answer was written.
			}
		}
	}

	string Answer(string sForm)
	{
		Hashtable cRequest = null;
		foreach (string sField in sForm.Split('&'))
		{
			if (sField.StartsWith("data="))
			{
				cRequest = JSON.JsonDecode(Decrypt(Uri.UnescapeDataString(sField.Substring(5)))) as Hashtable;
			}
		}
		Hashtable cAnswer = new Hashtable();
		cAnswer["result"] = false;
		if (cRequest == null)
		{
			return JSON.JsonEncode(cAnswer);
		}
		lock (this)
		{
			switch (cRequest["type"] as string)
			{
				case "receipt":
					cAnswer["result"] = cAcceptedReceipts_.Contains(cRequest["receipt"] as string);
					break;
				case "ngamepplist":
					cAnswer["result"] = true;
					cAnswer["rechargelist"] = cPayments_.FindAll(p => (string)p["uid"] == (string)cRequest["uid"]);
					break;
				case "ngameppconsume":
					cPayments_.RemoveAll(p => (string)p["uid"] == (string)cRequest["uid"] && (string)p["orderid"] == (string)cRequest["orderid"]);
					cAnswer["result"] = true;
					break;
				case "log":
					cLogs_.Add(cRequest);
					cAnswer["result"] = true;
					break;
			}
		}
		return JSON.JsonEncode(cAnswer);
	}

	static string Decrypt(string sData)
	{
		string sBase64 = sData.Replace('-', '+').Replace('_', '/');
		byte[] aData = Convert.FromBase64String(sBase64.PadRight(sBase64.Length + (4 - sBase64.Length % 4) % 4, '='));
		using (Aes cAes = Aes.Create())
		{
			cAes.Key = Utils.aKey_;
			byte[] aIV = new byte[16];
			Array.Copy(aData, aIV, 16);
			return Encoding.UTF8.GetString(cAes.DecryptCbc(new ReadOnlySpan<byte>(aData, 16, aData.Length - 16), aIV));
		}
	}

	public void Dispose()
	{
		cListener_.Close();
	}
}
