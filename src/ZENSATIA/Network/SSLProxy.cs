/*
 * Wraps an OpenSSLStream built over an already connected socket and forwards asynchronous client
 * authentication, reads and writes to it. Every forwarding method checks the disposed flag first
 * and, once it is set, returns without touching the stream, giving null, -1 or nothing instead.
 * SSLInfo and CertificateValidationErrorCode read the stream's certificate validation results and
 * fall back to an empty string or NOT_CONNECTED after Dispose has released the stream.
 * SetTrustStore is static and needs no instance.
 */
using System;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Text;

using com.ZENSATIA.Ubiquity.DotUtils.Cryptography;
using ZENSATIA.Common;


namespace ZENSATIA.Network
{
	/// <summary>
	/// Client that support SSL connection using OpenSSL
	/// </summary>
	///
	internal class SSLProxy: IDisposable
	{
		#region Private Members
		/// <summary>
		/// Created in the constructor and set to null by Dispose; the null checks in SSLInfo and
		/// CertificateValidationErrorCode rely on that.
		/// </summary>
		private OpenSSLStream						SSLStream							= null;
		/// <summary>
		/// Once true, every Begin and End method returns early without reaching SSLStream.
		/// </summary>
		private bool								disposed;
		#endregion
		#region Constructors

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="transportSocket">Connected transport socket</param>
		/// <param name="socketTransportType">Socket transport type</param>
		public SSLProxy( Socket transportSocket, SocketTransportType socketTransportType )
		{
			// New openssl client object
			this.SSLStream								= new OpenSSLStream(transportSocket, socketTransportType == SocketTransportType.SSL);
			
		}
		#endregion

		#region Utilities
		/// <summary>
		/// Joins the stream's CertificateValidation fields into one line, in the form "Cipher
		/// version: ... Key exchange: ... Authentication: ... Encoding: ... Mac: ...", and returns
		/// an empty string after disposal.
		/// </summary>
		public string SSLInfo
		{
			get
			{
				if (this.SSLStream != null)
				{
					return "Cipher version: " + this.SSLStream.CertificateValidation.CipherVersion
						+ " Key exchange: " + this.SSLStream.CertificateValidation.KeyExchange
						+ " Authentication: " + this.SSLStream.CertificateValidation.Authentication
						+ " Encoding: " + this.SSLStream.CertificateValidation.Encoding
						+ " Mac: " + this.SSLStream.CertificateValidation.Mac;
				}
				return string.Empty;
			}
		}


		public SSLErrorCode CertificateValidationErrorCode
		{
			// NOT_CONNECTED is reported once Dispose has cleared the stream.
			get { return this.SSLStream != null ? this.SSLStream.CertificateValidation.ErrorCode : SSLErrorCode.NOT_CONNECTED; }
		}
		#endregion
		#region Public & internal Members
		/// <summary>
		/// Begins an asynchronous request for authentication as SSL client of
		/// an already connected socket.
		/// </summary>
		/// <param name="targetHost">The host to authenticate against.</param>
		/// <param name="asyncCallback">The UserCallback to invoke when the operation is complete. May be null.</param>
		/// <param name="asyncState">User defined state data to pass to the UserCallback. </param>
		internal void BeginAuthenticateAsClient(string targetHost, AsyncCallback asyncCallback, object asyncState )
		{
			// After disposal the request is dropped here, so asyncCallback is not invoked on this
			// path.
			if (this.disposed)
			{
				return;
			}
			this.SSLStream.BeginAuthenticateAsClient(targetHost, asyncCallback, asyncState);
		}

		/// <summary>
		/// Begins an asynchronous write to OpenSSL client
		/// </summary>
		/// <param name="buffer">An array of type Byte that contains the data to write to the connection</param>
		/// <param name="offset">The zero-based location in buffer at which to begin sending data.</param>
		/// <param name="count">The number of bytes to write.</param>
		/// <param name="asyncCallback">The UserCallback to invoke when the operation is complete. May be null.</param>
		/// <param name="asyncState">User defined state data to pass to the UserCallback. </param>
		/// <returns>If successful, returns an IAsyncResult that references the asynchronous write.</returns>
		internal IAsyncResult 
		BeginWrite(Byte[] buffer, int offset, int count, AsyncCallback asyncCallback, Object asyncState)
		{
			if (this.disposed)
			{
				// Callers get null instead of an IAsyncResult when the proxy is disposed and must
				// check for it before calling EndWrite.
				return null;
			}
			return this.SSLStream.BeginWrite(buffer, offset, count, asyncCallback, asyncState);
		}

		/// <summary>
		/// Begins an asynchronous read from OpenSSL client
		/// </summary>
		/// <param name="buffer">An array of type Byte that receives the data read from the connection</param>
		/// <param name="offset">The zero-based location in buffer at which to begin storing data.</param>
		/// <param name="count">The maximum number of bytes to read.</param>
		/// <param name="asyncCallback">The UserCallback to invoke when the read operation is complete. May be null.</param>
		/// <param name="asyncState">User defined state data to pass to the UserCallback. </param>
		/// <returns>If successful, returns an IAsyncResult that references the asynchronous read.</returns>
		internal IAsyncResult
		BeginRead(Byte[] buffer, int offset, int count, AsyncCallback asyncCallback, Object asyncState)
		{
			if (this.disposed)
			{
				// As with BeginWrite, null means the proxy was disposed and no read was started.
				return null;
			}
			return this.SSLStream.BeginRead(buffer, offset, count, asyncCallback, asyncState);
		}

		/// <summary>
		/// Ends a pending asynchronous authentication.
		/// </summary>
		/// <param name="ar">The reference to the pending asynchronous request to finish.</param>
		internal void
		EndAuthenticateAsClient(IAsyncResult ar)
		{
			if (this.disposed)
			{
				return;
			}
			this.SSLStream.EndAuthenticateAsClient(ar);
		}

		/// <summary>
		/// Completes a write begun with BeginWrite; it does nothing once the proxy is disposed.
		/// </summary>
		internal void
		EndWrite(IAsyncResult ar)
		{
			if (this.disposed)
			{
				return;
			}
			this.SSLStream.EndWrite(ar);
		}
		internal int
		EndRead(IAsyncResult ar)
		{
			if (this.disposed)
			{
				// -1 signals the disposed case; it is not a byte count from the stream.
				return -1;
			}
			return this.SSLStream.EndRead(ar);
		}
		#endregion

		#region Methods
		/// <summary>
		/// Static pass-through of the certificate text to OpenSSLStream.SetTrustStore, usable
		/// before any proxy exists.
		/// </summary>
		public static void SetTrustStore(string certificates)
		{
			OpenSSLStream.SetTrustStore(certificates);
		}
		#endregion
		#region IDisposable Members

		/// <summary>
		/// Repeated calls do nothing after the first, because the inner method checks the disposed
		/// flag.
		/// </summary>
		public void Dispose()
		{
			this.Dispose(true);
		}

		#endregion

		#region Dispose
		/// <summary>
		/// Errors from disposing the stream are swallowed, and the field is cleared in finally, so
		/// the proxy ends released even if OpenSSLStream.Dispose throws. The disposed flag is set
		/// even when disposing is false, but the stream is then left untouched.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (!this.disposed)
			{
				if (disposing)
				{
					// Dispose all managed and unmanaged resources.
					try
					{
						if (this.SSLStream != null)
						{
							this.SSLStream.Dispose();
						}
					}
					catch (Exception)
					{
					}
					finally
					{
						this.SSLStream									= null;
					}
				}
			}
			// Note disposing has been done.
			this.disposed = true;
		}
		#endregion
	}
}
