using System;
using System.Linq;
using System.Security.Cryptography;
using System.IO;
using ZENSATIA.Common;

namespace ZENSATIA.Encryption
{
    /// <summary>
    /// AES-256 in CBC mode with PKCS7 padding, using one key and IV for every message. The lock
    /// serialises use of the shared encryptor and decryptor.
    /// </summary>
    class Encryption : IDisposable
    {
        #region Private Fields
        RijndaelManaged rijndael;
        byte[] key;
        byte[] iv;
        ICryptoTransform Encryptor;
        ICryptoTransform Decryptor;

        object lockObject = new object();
        #endregion

        #region Constructors
        public Encryption(byte[] key, byte[] iv)
        {
            rijndael = new RijndaelManaged();
            rijndael.BlockSize = 128;
            rijndael.KeySize = 256;
            rijndael.Mode = CipherMode.CBC;
            rijndael.Padding = PaddingMode.PKCS7;

            // Copies the key and IV so later changes by the caller do not affect this instance.
            this.key = (byte[])key.Clone();
            this.iv = (byte[])iv.Clone();

            Encryptor = rijndael.CreateEncryptor(this.key, this.iv);
            Decryptor = rijndael.CreateDecryptor(this.key, this.iv);
        }

        public static void GetKey(out byte[] key, out byte[] iv)
        {
            RijndaelManaged rijndael = new RijndaelManaged();
            rijndael.BlockSize = 128;
            rijndael.KeySize = 256;
            rijndael.Mode = CipherMode.CBC;
            rijndael.Padding = PaddingMode.PKCS7;

            rijndael.GenerateKey();
            rijndael.GenerateIV();

            key = rijndael.Key;
            iv = rijndael.IV;
        }
        #endregion

        #region Public Methods
        public byte[] Encrypt(byte[] b, int off, int len)
        {
			lock (lockObject)
			{
				try
				{
					using (MemoryStream ms = new MemoryStream())
					{
						using (CryptoStream cs = new CryptoStream(ms, Encryptor, CryptoStreamMode.Write))
						{
							cs.Write(b, off, len);
							cs.FlushFinalBlock();

							return ms.ToArray();
						}
					}
				}
				finally
				{
					// On Mono before 4.2.1 the transform is recreated after each use, so every
					// message starts again from the original IV.
					if (MonoUtils.MonoVersion != null  &&  MonoUtils.MonoVersion < new Version(4, 2, 1))
						Encryptor = rijndael.CreateEncryptor(key, iv);
				}
			}
        }

        public byte[] Decrypt(byte[] b, int off, int len)
        {
			lock (lockObject)
			{
				try
				{
					using (MemoryStream ms = new MemoryStream())
					{
						using (CryptoStream cs = new CryptoStream(ms, Decryptor, CryptoStreamMode.Write))
						{
							cs.Write(b, off, len);
							cs.FlushFinalBlock();

							return ms.ToArray();
						}
					}
				}
				finally
				{
					// Same per-call recreation for the decryptor on older Mono.
					if (MonoUtils.MonoVersion != null  &&  MonoUtils.MonoVersion < new Version(4, 2, 1))
						Decryptor = rijndael.CreateDecryptor(key, iv);
				}
			}
        }

        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            // This object will be cleaned up by the Dispose method
            // Therefore, you should call GC.SupressFinalize to
            // Take this object off the finalization queue 
            // And prevent finalization code from being called a second 
            // Time
            GC.SuppressFinalize(this);
        }

        bool disposed = false;

        // Dispose(bool disposing) executes in two distinct scenarios
        // If disposing equals true, the method has been called directly
        // Or indirectly by a user's code. Managed and usnmanaged resources
        // Can be disposed. If disposing equals false, the method has been
        // Called by the runtime from inside the Finalize method.
        protected virtual void Dispose(bool disposing)
        {
            // Check to see if Dispose has already been called
            if (!this.disposed)
            {
                // If disposing equals true, disposing all managed and usnmanaged resources
                if (disposing)
                {
                }
            }
            disposed = true;
        }
        #endregion
    }
}
