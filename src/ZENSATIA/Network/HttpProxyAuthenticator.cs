/*
 * Opens a TCP connection to an HTTP proxy and asks it, with CONNECT, for a tunnel to the target
 * host and port, negotiating authentication as needed. Connect resolves the proxy, records
 * proxyEndPoint and hands the socket to DoProxyHandshake. The handshake first sends an
 * unauthenticated request; on a reply other than 200, 404 or 503, it reads the Proxy-Authenticate
 * headers to pick another method it implements. The chosen method's header parameters are kept in
 * authParameters for Digest. A failed exchange reopens the socket once, so the caller gets
 * whichever socket finished the handshake, or null when the proxy refused.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using ZENSATIA.Common;

namespace ZENSATIA.Network
{
	internal class HttpProxyAuthenticator
	{
		/// <summary>
		/// Order matters: None is the first attempt, and when a header line is matched, the methods
		/// are checked in this order.
		/// </summary>
		readonly static List<string> implementedAuthMethods = new List<string>{ "None", "NTLM", "Basic", "Digest"};

		HttpProxyOptions options;

		Dictionary<string, string> authParameters;
		IPEndPoint proxyEndPoint;

		public HttpProxyAuthenticator (HttpProxyOptions o)
		{
			options = o;
		}

		public static string EncodeToBase64(string s)
		{
			var bytes = System.Text.Encoding.ASCII.GetBytes(s);
			return System.Convert.ToBase64String(bytes);
		}

		static byte[] DecodeFromBase64(string encodedData)
		{
			return System.Convert.FromBase64String(encodedData);
		}

		/// <summary>
		/// Any parse failure, including overflow, returns false with res set to 0.
		/// </summary>
		static bool _TryParse(string v, out int res)
		{
			try
			{
				res = int.Parse(v);
				return true;
			}
			catch
			{
				res = 0;
				return false;
			}
		}

		/// <summary>
		/// Takes the first space followed by digits, so "HTTP/1.1 407 Proxy Authentication
		/// Required" gives 407, because int.Parse accepts the leading space. A line with no such
		/// number throws.
		/// </summary>
		static int ParseResponseCode(string text)

		{
			var m = Regex.Match(text, " [0-9]+\\b");
			if (m.Success) {
				int code;
				if (_TryParse (m.Value, out code))
				{
					return code;
				}
			}
			throw new ProxyConnectionException("Unable to parse proxy response: " + text);

		}

		int GetProxyResponse(HttpIOHelper h)
		{
			var line = h.ReadLine ();
			if (line == null)
			{
				throw new ProxyConnectionException ("Proxy is not responding.");
			}
			return ParseResponseCode (line);
		}

		/// <summary>
		/// A line of only whitespace or control characters counts as the blank line that ends the
		/// headers.
		/// </summary>
		static bool ContainsPrintableChars(string s)
		{
			foreach (char c in s)
			{
				if (!char.IsControl(c) && ! char.IsWhiteSpace(c))
				{
					return true;
				}
			}
			return false;
		}

		//Reads proxy authentication options until it finds one of them that is implemented at the client
		static void SelectNextAuthMethodToTry(HttpIOHelper h, List<string> authMethodsToTry, out string requestedAuthMethod, out Dictionary<string, string> authParameters)
		{
			string line;
			// Header names are compared without regard to case. The first header value that starts
			// with a method still in the list wins. That method is removed so a later round cannot
			// pick it again, and the rest of the response is discarded. Reaching the end of the
			// headers with no match throws, which ends the handshake once all methods are used up.
			while ((line = h.ReadLine ()) != null && ContainsPrintableChars(line)) 
			{
				if (line.ToLower().StartsWith ("Proxy-Authenticate: ".ToLower()))
				{
					line = line.Substring ("Proxy-Authenticate: ".Length);
					foreach (string authMethod in authMethodsToTry) 
					{
						//A line can contain multiple authentications in a format like this:
						//Proxy-Authenticate: Negotiate
						//Proxy-Authenticate: NTLM
						if (line.ToLower().StartsWith (authMethod.ToLower()))
						{
							requestedAuthMethod = authMethod;
							// A bare "NTLM" value leaves no room for parameters and yields an
							// empty dictionary; for Digest, the text after "Digest " is what gets
							// parsed.
							if (authMethod.Length + 1< line.Length)
							{
								line = line.Substring (authMethod.Length + 1);
							}
							else
							{
								line = string.Empty;
							}
							authParameters = ParseAuthParameters (line);
							authMethodsToTry.Remove (authMethod);
							h.DiscardAvailableReads ();
							return;
						}
					}
				}
			}
			throw new ProxyConnectionException ("Unable to find a viable authentication method with the proxy.");
		}


		/// <summary>
		/// Returns capture group 1 and cuts everything up to the end of the whole match, so the
		/// next search starts after this key or value.
		/// </summary>
		static string GetMatchAndAdvance(Match m, ref string input)
		{
			var res = m.Groups [1].Value;
			input = input.Substring (m.Index + m.Length);
			return res;
		}

		static Dictionary<string, string> ParseAuthParameters (string p)
		{
			// Repeatedly finds key= and then reads a quoted or bare value, cutting the consumed
			// text from p. For realm="corp", nonce="ab1", algorithm=MD5, qop="auth" this yields
			// four entries with quotes removed. The bare value MD5 stops before its comma because
			// the pattern must end on a word boundary. A key repeated within one header makes Add
			// throw.
			var res = new Dictionary<string, string>();
			while (true) {
				
				var match = Regex.Match (p, "\\b(\\w+)=");
				if (!match.Success) {
					break;
				}

				var key = GetMatchAndAdvance (match, ref p);

				if (p.Length == 0) {
					break;
				}

				if (p [0] == '"') {
					match = Regex.Match (p, "\"(.*?[^\\\\])\""); //A string surrounded by quotes where any backslash is preceded by another backslash
				} else {
					match = Regex.Match (p, "\\b(\\S*)\\b"); //Parameter ending with a space
				}

				if (!match.Success) {
					break;
				}
				var value = GetMatchAndAdvance (match, ref p);

				res.Add (key, value);
				
			}
			return res;
		}

		void SendCommonHeader(HttpIOHelper h)
		{
			// Every attempt starts with this CONNECT request line and Host header, and the
			// authorization header follows.
			h.Send("CONNECT {0}:{1} HTTP/{2}", options.TargetUrl, options.TargetPort, options.HttpVersion);
			h.Send("Host: {0}", options.TargetUrl);
			h.Send("Proxy-Connection: Keep-Alive");
		}

		string GetAuthParam(string name)
		{
			if (! authParameters.ContainsKey(name)) {
				return null;
			}
			return authParameters [name];
		}

		/// <summary>
		/// Returns the digest as 32 lowercase hex characters, computed over the input's bytes in
		/// the platform default encoding.
		/// </summary>
		static string GetMd5Hash(string input)
		{
			MD5 md5Hash = MD5.Create();
			byte[] buffer = md5Hash.ComputeHash (Encoding.Default.GetBytes(input));
			StringBuilder sb = new StringBuilder ();
			for (int i = 0; i<buffer.Length; i++) {
				sb.Append (buffer [i].ToString ("x2"));
			}
			return sb.ToString ();
		}

		void DoProxyDigestAuthentication(HttpIOHelper h)
		{

			var cnonceBytes = new byte[8];
			using (var rng = RandomNumberGenerator.Create ()) {
				rng.GetBytes (cnonceBytes);
			}
			var cnonce = Convert.ToBase64String (cnonceBytes);

			// A parameter missing from the challenge comes back null and is concatenated as empty
			// text.
			string realm = GetAuthParam("realm");
			string nonce = GetAuthParam("nonce");
			string algorithm = GetAuthParam("algorithm");
			string opaque = GetAuthParam("opaque");
			if (opaque != null) {
				opaque = ", opaque=\"" + opaque + "\"";
			} else {
				opaque = string.Empty;
			}
			string algorithmParam = string.Empty;
			// These steps follow the qop=auth form of HTTP Digest: HA1 over user:realm:password,
			// HA2 over CONNECT:host:port, and the response over HA1:nonce:nc:cnonce:qop:HA2, with
			// the nonce count fixed at 00000001.
			string a1 = options.UserName + ":" + realm + ":" + options.Password;
			string h1 = GetMd5Hash (a1);

			if (algorithm != null && string.Equals (algorithm, "md5-sess", StringComparison.OrdinalIgnoreCase)) {
				// md5-sess rehashes HA1 with the server nonce and this request's random cnonce, and
				// the response names the algorithm so that the proxy does the same.
				h1 = GetMd5Hash (h1+":"+nonce+":"+cnonce);
				algorithmParam = ", algorithm=" + algorithm;
			}

			string uri = options.TargetUrl + ":" + options.TargetPort;
			string a2 = "CONNECT:" + uri;
			string h2 = GetMd5Hash (a2);

			a1 = h1 + ":" + nonce + ":" + "00000001"+ ":" + cnonce + ":" + "auth" + ":" + h2;
			string response = GetMd5Hash (a1);

			h.Send("Proxy-Authorization: Digest username=\"{0}\", realm=\"{1}\", nonce=\"{2}\", uri=\"{3}\", qop={4}, nc={5}, cnonce=\"{6}\", response=\"{7}\"{8}{9}", options.UserName, realm, nonce, uri, "auth", "00000001", cnonce, response, opaque, algorithmParam);
		}

		void SendNtlmType1Message(HttpIOHelper h)
		{
			var msg1 = Ntlm.MakeType1Message ();
			h.Send ("Proxy-Authorization: NTLM {0}", msg1);
			h.RequestCompleted ();
		}

		void SendNtlmType3Message(HttpIOHelper h, string payload)
		{
			// The Type 3 message goes out on a new CONNECT request over the same connection;
			// DoProxyHandshake completes that request and reads the proxy's answer.
			SendCommonHeader (h);

			var cnonceBytes = new byte[8];
			using (var rng = RandomNumberGenerator.Create ()) {
				rng.GetBytes (cnonceBytes);
			}

			// A null domain is replaced in options itself, so later attempts also see an empty
			// string.
			if (options.NtlmUserDomain == null) {
				options.NtlmUserDomain = string.Empty;
			}
			var ntlmPayload = Ntlm.MakeType3Message (options.UserName, options.Password, options.NtlmUserDomain, string.Empty, cnonceBytes, Convert.FromBase64String(payload));
			h.Send ("Proxy-Authorization: NTLM {0}", ntlmPayload);
		}

		string RecvNtlmType2Message(HttpIOHelper h)
		{
			// Scans the reply for a token after NTLM and returns the base64 challenge that
			// SendNtlmType3Message decodes; running out of lines without one throws.
			string line;
			while ((line = h.ReadLine ()) != null) {
				var m = Regex.Match (line, ".* NTLM (\\S*)");
				if (m.Success) {
					var payload = m.Groups [1].Value;
					h.DiscardAvailableReads ();
					return payload;
				}
			}
			throw new ProxyConnectionException ("Unable to complete NTLM phase 1 authentication.");
		}

		void DoProxyNtlmAuthentication(HttpIOHelper h)
		{
			// Two requests on one connection: the Type 1 request is completed here, the Type 2
			// challenge is read from its reply, and the Type 3 header is left for the caller to
			// complete.
			SendNtlmType1Message (h);

			var type2 = RecvNtlmType2Message (h);
			SendNtlmType3Message (h, type2);
		}
			
		void DoProxyAuthentication(HttpIOHelper h, string authMethod)
		{
			// Adds the authorization header for the current attempt, and None adds nothing. Basic
			// sends base64 of user:password encoded as ASCII, where non-ASCII characters become
			// question marks.
			switch (authMethod) 
			{
				case "None":
				{
					break;
				}
				case "Basic":
				{
						var authString = EncodeToBase64 (options.UserName + ":" + options.Password);
						h.Send("Proxy-Authorization: Basic {0}", authString);
					break;
				}
				case "Digest":
				{
					DoProxyDigestAuthentication (h);
					break;
				}
				case "NTLM":
				{
					DoProxyNtlmAuthentication (h);
					break;
				}
				default:
				{
					throw new ProxyConnectionException ("Unknown authentication method: " + authMethod);
				}
			}
		}

		bool DoProxyHandshake(ref Socket s)
		{
			HttpIOHelper h = new HttpIOHelper(s);
			// Works on a private copy that shrinks as methods are tried; None is removed at once
			// because it is the first attempt.
			var authMethodsToTry = new List<string>(implementedAuthMethods);

			var authMethod = authMethodsToTry[0];
			authMethodsToTry.Remove (authMethod);

			while (true) 
			{
				Logger.Info ("Proxy handshake with method " + authMethod);

				int code = 0;
				try
				{
					SendCommonHeader (h);
					System.Threading.Thread.Sleep (50);
					DoProxyAuthentication (h, authMethod);
					h.RequestCompleted ();
					code = GetProxyResponse (h);
				}
				catch
				{
					// On any failure, the socket is closed and replaced through the ref parameter
					// with a new connection using a 2-second timeout, and the same method is sent
					// once more. A second failure propagates to the caller.
					Logger.Warning ("Exception in handshake, reopen socket");
					NetworkUtils.CloseSocket (ref s);

					s = new Socket(proxyEndPoint.AddressFamily, System.Net.Sockets.SocketType.Stream, System.Net.Sockets.ProtocolType.Tcp);
					h = new HttpIOHelper (s);
					DoSyncConnectWithTimeout(s, proxyEndPoint, 2000);

					SendCommonHeader(h);
					System.Threading.Thread.Sleep (50);
					DoProxyAuthentication(h, authMethod);
					h.RequestCompleted ();
					code = GetProxyResponse (h);
				}
				
				Logger.Info ("Proxy response code " + code);

				// 200 means the tunnel is open and 404 or 503 means refusal. Any other code, such
				// as 407, picks the next method from this response's headers and loops again;
				// SelectNextAuthMethodToTry throws once none remain, so the loop ends.
				switch (code) {
					case 404:
						return false;
					case 200:
						return true;
					case 503:
						return false;
					default: {
							SelectNextAuthMethodToTry (h, authMethodsToTry, out authMethod, out authParameters);
							continue;
						}
				}
			}
		}

		void DoSyncConnectWithTimeout(Socket s, IPEndPoint ep, int timeout)
		{
			var conn = new SyncSocketConnectWithTimeout (s, ep, timeout);
			conn.Connect ();
		}

		Socket Connect(System.Net.IPAddress proxyIp)
		{
			// Stores proxyEndPoint for reconnects during the handshake, connects with a 4-second
			// timeout, and returns the socket only if the handshake succeeded.
			proxyEndPoint = new IPEndPoint (proxyIp, options.ProxyPort);
			Socket proxySocket = new Socket(proxyEndPoint.AddressFamily, System.Net.Sockets.SocketType.Stream, System.Net.Sockets.ProtocolType.Tcp);

			//This function normally throws ex if for example proxy name can be resolved but not the TargetURL from that proxy
			DoSyncConnectWithTimeout(proxySocket, proxyEndPoint, 4000);
			if (proxySocket.Connected && DoProxyHandshake (ref proxySocket))
			{
				return proxySocket;
			}
			return null;
		}

		public Socket Connect()
		{
			//Proxy name can be either an IP or a name
			//IO exceptions are thrown if proxy is unreachable
			if (NetworkUtils.IsIP (options.ProxyUrl)) 
			{
				System.Net.IPAddress proxyIp;
				try{
					proxyIp = IPAddress.Parse (options.ProxyUrl);
				}
				catch{
					throw new ProxyConnectionException ("Unable to parse proxy IP address: " + options.ProxyUrl);
				}
				return Connect (proxyIp);
			}

			var hostEntry = DnsWrapper.GetHostEntry (options.ProxyUrl);
			if (hostEntry.AddressList.Length == 0)
			{
				throw new ProxyConnectionException ("Unable to resolve proxy name: " + options.ProxyUrl);
			}

			//Just take the first address
			return Connect(hostEntry.AddressList[0]);
		}
	}
}
