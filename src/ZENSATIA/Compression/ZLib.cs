using System;
using System.Runtime.InteropServices;

namespace ZENSATIA.Compression
{
	/// <summary>
	/// Wrapper over the zlib compress2, compressBound and uncompress exports of the native library.
	/// </summary>
	internal static class ZLib
	{
		internal static class Native
		{
			///---------------------------------------------------------------------
			/// The calling convention for all of the zlib API functions. Declared just once here for
			/// ease of maintenance.
			///---------------------------------------------------------------------
			private const CallingConvention CALLING_CONVENTION = CallingConvention.Cdecl;
			///---------------------------------------------------------------------
			/// The name of the zlib library: the system zlib, whose exports carry no prefix.
			///---------------------------------------------------------------------
			private const string zlibPath = "libz.so.1";
			///---------------------------------------------------------------------
			/// The zlib API function prefix.
			///---------------------------------------------------------------------
			private const string zlibPrefix = "";
			/// <summary>
			/// Compression using the current stream
			/// Warning: uses 32 Bits for destSize!
			/// </summary>
			/// <param name="pout"></param>
			/// <param name="destSize"></param>
			/// <param name="pin"></param>
			/// <param name="srcSize"></param>
			/// <param name="level"></param>
			/// <returns></returns>
			[DllImport(zlibPath, CallingConvention = CALLING_CONVENTION, EntryPoint = zlibPrefix + "compress2",
				SetLastError = false)]
			private static extern int Compress2_32(IntPtr pout, ref uint destSize, IntPtr pin, uint srcSize,
				int level);

			/// <summary>
			/// Compression using the current stream. Uses an extra buffer for the destSize.
			/// Warning: uses 64 Bits for destSize
			/// </summary>
			/// <param name="pout"></param>
			/// <param name="destSize"></param>
			/// <param name="pin"></param>
			/// <param name="srcSize"></param>
			/// <param name="level"></param>
			/// <returns></returns>
			[DllImport(zlibPath, CallingConvention = CALLING_CONVENTION, EntryPoint = zlibPrefix + "compress2",
				SetLastError = false)]
			private static extern int Compress2_64(IntPtr pout, ref ulong destSize, IntPtr pin, ulong srcSize,
				int level);

			/// <summary>
			/// Gets the bufferSize for the destination of a following operation.
			/// Warning: srcSize = 32 Bits, return value = 32 Bits
			/// </summary>
			/// <param name="sourceSize"></param>
			/// <returns></returns>
			[DllImport(zlibPath, CallingConvention = CALLING_CONVENTION, EntryPoint = zlibPrefix + "compressBound",
				SetLastError = false)]
			private static extern uint CompressBound_32(uint sourceSize);

			/// <summary>
			/// Gets the bufferSize for the destination of a following operation.
			/// Warning: srcSize = 64 Bits, return value = 64 Bits
			/// </summary>
			/// <param name="sourceSize"></param>
			/// <returns></returns>
			[DllImport(zlibPath, CallingConvention = CALLING_CONVENTION, EntryPoint = zlibPrefix + "compressBound",
				SetLastError = false)]
			private static extern ulong CompressBound_64(ulong sourceSize);

			/// <summary>
			/// Uses the compression values of the current stream. Uses an extra buffer for the destSize.
			/// Warning: 32 Bit version!
			/// </summary>
			/// <param name="pout"></param>
			/// <param name="destSize"></param>
			/// <param name="pin"></param>
			/// <param name="sourceSize"></param>
			/// <returns></returns>
			[DllImport(zlibPath, CallingConvention = CALLING_CONVENTION, EntryPoint = zlibPrefix + "uncompress",
				SetLastError = false)]
			private static extern int Uncompress_32(IntPtr pout, ref uint destSize, IntPtr pin, uint sourceSize);

			/// <summary>
			/// Uses the compression values of the current stream. Uses an extra buffer for the destSize.
			/// Warning: 64 Bit version!
			/// </summary>
			/// <param name="pout"></param>
			/// <param name="destSize"></param>
			/// <param name="pin"></param>
			/// <param name="sourceSize"></param>
			/// <returns></returns>
			[DllImport(zlibPath, CallingConvention = CALLING_CONVENTION, EntryPoint = zlibPrefix + "uncompress",
				SetLastError = false)]
			private static extern int Uncompress_64(IntPtr pout, ref ulong destSize, IntPtr pin, ulong sourceSize);

			// Deferred since we can call compress2 from either the 32 or 64 bit library and are writing pure managed
			// code that needs to target either.
			public static int Compress2(IntPtr pout, ref uint destSize, IntPtr pin, uint sourceSize,
				int level)
			{
				// The native size arguments are pointer-wide, so a 64-bit process must pass 64-bit
				// values. The result is truncated back to uint, which is enough because callers
				// only pass 32-bit sizes.
				if (Environment.Is64BitProcess)
				{
					ulong destSizeAsUInt64 = destSize;
					int err = Compress2_64(pout, ref destSizeAsUInt64, pin, sourceSize, level);
					destSize = (uint)destSizeAsUInt64;
					return err;
				}
				else
				{
					return Compress2_32(pout, ref destSize, pin, sourceSize, level);
				}
			}

			public static uint CompressBound(uint sourceSize)
			{
				if (Environment.Is64BitProcess)
				{
					// The bound of a uint-sized input is narrowed to uint; near the uint limit the
					// truncation could wrap.
					return (uint)Native.CompressBound_64(sourceSize);
				}
				else
				{
					return Native.CompressBound_32(sourceSize);
				}
			}

			public static int Uncompress(IntPtr pout, ref uint destSize, IntPtr pin, uint sourceSize)
			{
				if (Environment.Is64BitProcess)
				{
					ulong destSizeAsUInt64 = destSize;
					int err = Native.Uncompress_64(pout, ref destSizeAsUInt64, pin, sourceSize);
					destSize = (uint)destSizeAsUInt64;
					return err;
				}
				else
				{
					return Uncompress_32(pout, ref destSize, pin, sourceSize);
				}
			}
		}

		/// <summary>
		/// Values match zlib's level constants; -1 selects zlib's default level.
		/// </summary>
		public enum CompressionLevel : int
        {
            Z_NO_COMPRESSION = 0,
            Z_BEST_SPEED = 1,
            Z_BEST_COMPRESSION = 9,
            Z_DEFAULT_COMPRESSION = -1,
        }

		/// <summary>
		/// Compresses a given byte array using the zlib compression.
		/// </summary>
		/// <param name="input">Input byte array</param>
		/// <returns>Compressed byte array or null, if an error occurs</returns>
		public static byte[] Compress(byte[] input)
		{
			// Any failure, including a null input, ends in the empty catch, so the caller only
			// sees a null result.
			byte[] result = null;
			IntPtr unmanagedInput = IntPtr.Zero;
			IntPtr unmanagedOutput = IntPtr.Zero;
			try
			{
				// Allocate unmanaged memory for input
				unmanagedInput = Marshal.AllocHGlobal(input.Length);
				// Copy from managed to unmanaged memory
				Marshal.Copy(input, 0, unmanagedInput, input.Length);
				// Get bufferSize for output
				uint sizeOutput = Native.CompressBound((uint)input.Length);
				// Allocate unmanaged memory for output
				unmanagedOutput = Marshal.AllocHGlobal((int)sizeOutput);
				// Compress
				int error = Native.Compress2(unmanagedOutput, ref sizeOutput, unmanagedInput,
					(uint)input.Length, (int)CompressionLevel.Z_DEFAULT_COMPRESSION);
				// zlib reports failure with negative codes; zero or above is success.
				if (error < 0)
					throw new Exception("An error occurred while compressing");
				// Allocate managed memory for output
				byte[] managedOutput = new byte[sizeOutput];
				// Copy from unmanaged to managed memory
				Marshal.Copy(unmanagedOutput, managedOutput, 0, (int)sizeOutput);
				// Return result
				result = managedOutput;
			}
			catch
			{
			}
			finally
			{
				// Both unmanaged buffers are freed on every path, including after a failed
				// allocation of the second.
				if (unmanagedInput != IntPtr.Zero) Marshal.FreeHGlobal(unmanagedInput);
				if (unmanagedOutput != IntPtr.Zero) Marshal.FreeHGlobal(unmanagedOutput);
			}
			return result;
		}

		/// <summary>
		/// Uncompresses a given byte array using the zlib compression.
		/// </summary>
		/// <param name="input">Input byte array</param>
		/// <returns>Uncompressed byte array or null, if an error occurs</returns>
		public static byte[] Uncompress(byte[] input, int uncompressedSize)
		{
			// Returns null on any failure, including when the data expands beyond
			// uncompressedSize.
			byte[] result = null;
			IntPtr unmanagedInput = IntPtr.Zero;
			IntPtr unmanagedOutput = IntPtr.Zero;
			try
			{
				// Allocate unmanaged memory for input
				unmanagedInput = Marshal.AllocHGlobal(input.Length);
				// Copy from managed to unmanaged memory
				Marshal.Copy(input, 0, unmanagedInput, input.Length);
				// Get bufferSize for output
				uint sizeOutput = (uint)uncompressedSize;
				// Allocate unmanaged memory for output
				unmanagedOutput = Marshal.AllocHGlobal(uncompressedSize);
				// Uncompress
				int error = ZLib.Native.Uncompress(unmanagedOutput, ref sizeOutput, unmanagedInput,
					(uint)input.Length);
				// The output buffer is exactly uncompressedSize bytes, so the caller must know the
				// original length; a smaller value makes zlib return a negative error.
				if (error < 0)
					throw new Exception("An error occurred while uncompressing");
				// Allocate managed memory for output
				byte[] managedOutput = new byte[sizeOutput];
				// Copy from unmanaged to managed memory
				Marshal.Copy(unmanagedOutput, managedOutput, 0, (int)sizeOutput);
				// Return result
				result = managedOutput;
			}
			catch
			{
			}
			finally
			{
				if (unmanagedInput != IntPtr.Zero) Marshal.FreeHGlobal(unmanagedInput);
				if (unmanagedOutput != IntPtr.Zero) Marshal.FreeHGlobal(unmanagedOutput);
			}
			return result;
		}
	}
}
