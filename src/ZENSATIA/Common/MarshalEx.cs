using System;
using System.Linq;
using System.Runtime.InteropServices;

namespace ZENSATIA.Common
{
    /// <summary>
    /// Copies blittable message structs to and from raw bytes through a temporary unmanaged buffer
    /// sized by Marshal.SizeOf of the struct.
    /// </summary>
    class MarshalEx
    {
        #region PUBLIC STATIC METHODS

        /// <summary>
        /// Deserializes message from byte array.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="data">byte array</param>
        /// <returns>Message T</returns>
        public static T DeserializeMsg<T>(byte[] data) where T : struct
        {
            return DeserializeMsg<T>(data, 0);
        }

        /// <summary>
        /// Deserializes message from byte array at given offset.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="data">the byte array</param>
        /// <param name="off">the offset</param> 
        /// <returns>Message T</returns>
        public static T DeserializeMsg<T>(byte[] data, int off) where T : struct
        {
            int size = Marshal.SizeOf(typeof(T));
            IntPtr ptr = Marshal.AllocHGlobal(size);
            try
            {
                // Copy the array to unmanaged memory.
                Marshal.Copy(data, off, ptr, size);

                // Call Marshal.PtrToStructure, which will create a
                // new instance of the First structure, and copy
                // the data from unmanaged memory to that structure.
                return (T)Marshal.PtrToStructure(ptr, typeof(T));
            }
            finally
            {
                // Free the unmanaged memory, also when the array is too short.
                Marshal.FreeHGlobal(ptr);
            }
        }

        /// <summary>
        /// Serializes message object into a byte array.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="msg">the message object</param> 
        /// <returns>byte array som</returns>
        public static byte[] SerializeMessage<T>(T msg) where T : struct
        {
            int size = Marshal.SizeOf(typeof(T));
            byte[] arr = new byte[size];

            IntPtr ptr = Marshal.AllocHGlobal(size);

            // false because the buffer is freshly allocated and holds no earlier structure whose
            // references would need releasing.
            Marshal.StructureToPtr(msg, ptr, false);
            Marshal.Copy(ptr, arr, 0, size);

            Marshal.FreeHGlobal(ptr);
            return arr;
        }

        #endregion
    }
}
