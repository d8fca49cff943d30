/*
 * Frames IPC messages as a marshalled header followed by an optional payload, and converts payload
 * objects to and from a flat byte format by reflection. WritePayload writes each field as a
 * one-byte PassedTypes marker followed by its value. Every ReadPayload overload funnels into the
 * three-argument ReadPayload<T, V>, which reads that layout back and picks each field's width from
 * its declared type. Both sides walk fields in the order ProtocolFieldCache.GetFields returns, so
 * they stay aligned only while that order is the same for a type. The items of an ArrayList field
 * come after all top-level fields.
 */
using ZENSATIA.Common;
using ZENSATIA.Ubiquity.Network;
using System;
using System.Collections;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;

namespace Runtime
{
    static class IPCProtocol
    {
        public const int MagicWord = 0x7CE92CA4;//Ubiquity Protocol Magic Word

        /// <summary>
        /// Byte size of the marshalled IPCMessageHeader, computed once in the static constructor.
        /// GetRawMessage sizes its buffer with it, which assumes the serialized header is exactly
        /// this long.
        /// </summary>
        public static int MessageHeaderSize;

        static IPCProtocol()
        {
            MessageHeaderSize = Marshal.SizeOf(new IPCMessageHeader());
        }

        public static IPCMessageHeader GetMessageHeader(byte[] b)
        {
            return MarshalEx.DeserializeMsg<IPCMessageHeader>(b);
        }

        /// <summary>
        /// Aggregates in a single array the header of the message and its payload (if present)
        /// </summary>
        /// <param name="msg">The IPC message</param>
        public static byte[] GetRawMessage(IPCMessage msg)
        {
            // The length comes from header.payloadSize, not msg.payload.Length, so the header must
            // already match the payload; for example, a 12-byte payload needs payloadSize 12 and
            // gives 12 + MessageHeaderSize bytes. Only the first payloadSize bytes of payload are
            // copied.
            byte[] bin = new byte[msg.header.payloadSize + MessageHeaderSize];
            byte[] bho = MarshalEx.SerializeMessage(msg.header);
            Buffer.BlockCopy(bho, 0, bin, 0, bho.Length);
            // With payloadSize 0 the payload is never read, so it may be null.
            if (msg.header.payloadSize > 0)
                Buffer.BlockCopy(msg.payload, 0, bin, bho.Length, msg.header.payloadSize);
            return bin;
        }

        /// <summary>
        /// Decodes the whole buffer from offset 0. Like every overload without V, it passes object
        /// as the list item type.
        /// </summary>
        public static T ReadPayload<T>(byte[] bin)
        {
            return ReadPayload<T, object>(bin, 0, bin.Length);
        }

        public static T ReadPayload<T>(byte[] bin, int payloadSize)
        {
            return ReadPayload<T, object>(bin, 0, payloadSize);
        }

        public static T ReadPayload<T>(byte[] bin, int startoffset, int payloadSize)
        {
            return ReadPayload<T, object>(bin, startoffset, payloadSize);
        }

        public static T ReadPayload<T, V>(byte[] bin)
        {
            return ReadPayload<T, V>(bin, 0, bin.Length);
        }

        public static T ReadPayload<T, V>(byte[] bin, int payloadSize)
        {
            return ReadPayload<T, V>(bin, 0, payloadSize);
        }

        /// <summary>
        /// Creates a T and fills its fields from startoffset. Each field is a marker byte, which is
        /// skipped and not compared, followed by a value sized by the field's type: 4 bytes for
        /// int, uint, ArrayList counts and any other type; 8 for long and DateTime; 1 for bool; a
        /// 4-byte length prefix plus data for string and byte[]. If an ArrayList count is read, one
        /// more pass runs per item, each creating and filling a V.
        /// </summary>
        public static T ReadPayload<T, V>(byte[] bin, int startoffset, int payloadSize)
        {
            // Held as object so that, when T is a struct, reflection writes into this one boxed
            // instance. The final cast then returns the filled value rather than an untouched
            // copy.
            object retobj = Activator.CreateInstance<T>();
            try
            {
                int offset = startoffset;
                // Every bound is the end of the payload, not of the buffer, which may be longer.
                int end = startoffset + payloadSize;
                // 0 means only the top-level object. Reading an ArrayList count raises it, so the
                // loop runs once more per listed item.
                int iterations = 0;
                object obj;
                ArrayList currentList = null;
                // socket response payloads might contain one more arraylist of V
                for (int i = 0; i <= iterations; i++)
                {
                    // Each later pass adds the new V to the list before filling it. This still
                    // works for a struct V, because the list holds the same box that SetValue
                    // changes.
                    if (iterations == 0)
                    {
                        obj = retobj;
                    }
                    else
                    {
                        // Stops once no payload bytes remain, so a declared count larger than the
                        // data gives fewer list items.
                        if (offset > end - 1)
                            break;
                        obj = Activator.CreateInstance<V>();
                        currentList.Add(obj);
                    }
                    foreach (FieldInfo fi in ProtocolFieldCache.GetFields(obj.GetType()))
                    {
                        Type ft = fi.FieldType;
                        // Once the bytes run out, the remaining fields keep their defaults, except
                        // DateTime fields, which get Protocol.UnsetDate. A payload shorter than T
                        // therefore still decodes.
                        if ((offset) > (end - 1))
                        {
                            if (ft == typeof(DateTime))
                                fi.SetValue(obj, Protocol.UnsetDate);
                            continue;
                        }

                        if (ft == typeof(ArrayList))
                        {
                            iterations = BitConverter.ToInt32(bin, offset + 1);
                            // Capacity is clamped to the bytes left: a count of 1000 with 40 bytes
                            // remaining preallocates 40 slots. The list grows further as items are
                            // read.
                            currentList = new ArrayList(Math.Min(iterations, Math.Max(0, end - offset)));
                            fi.SetValue(obj, currentList);
                            offset += 5;
                        }
                        else if (ft == typeof(int))
                        {
                            int v = BitConverter.ToInt32(bin, offset + 1);
                            fi.SetValue(obj, v);
                            offset += 5;
                        }
                        else if (ft == typeof(uint))
                        {
                            uint v = BitConverter.ToUInt32(bin, offset + 1);
                            fi.SetValue(obj, v);
                            offset += 5;
                        }
                        else if (ft == typeof(long))
                        {
                            long v = BitConverter.ToInt64(bin, offset + 1);
                            fi.SetValue(obj, v);
                            offset += 9;
                        }
                        else if (ft == typeof(DateTime))
                        {
                            // The 8 bytes are Ticks, so the rebuilt DateTime has Kind Unspecified
                            // whatever Kind was written.
                            long v = BitConverter.ToInt64(bin, offset + 1);
                            fi.SetValue(obj, new DateTime(v));
                            offset += 9;
                        }
                        else if (ft == typeof(bool))
                        {
                            // Only the byte 1 gives true; 0 or any other value gives false.
                            if (bin[offset + 1] == 1) fi.SetValue(obj, true);
                            else fi.SetValue(obj, false);
                            offset += 2;
                        }
                        else if (ft == typeof(string))
                        {
                            int len = BitConverter.ToInt32(bin, offset + 1);
                            // len counts UTF-16 chars of 2 bytes each, after the 5 bytes of marker
                            // and prefix. With offset 10 and end 25, 10 bytes remain, so len may
                            // be at most 5. A larger len throws into the outer catch, leaving this
                            // field and every later field unset.
                            if (len > (end - offset - 5) / 2)
                                throw new ArgumentOutOfRangeException("bin");
                            string s = len == 0 ? string.Empty : Encoding.Unicode.GetString(bin, offset + 5, len * 2);
                            fi.SetValue(obj, s);
                            offset += 5 + len * 2;
                        }
                        else if (ft == typeof(byte[]))
                        {
                            int len = BitConverter.ToInt32(bin, offset + 1);
                            byte[] x = null;
                            // A length of 0 leaves the field null, so an empty array written by
                            // WritePayload reads back as null.
                            if (len > 0)
                            {
                                if (len > end - offset - 5)
                                    throw new ArgumentOutOfRangeException("bin");
                                x = new byte[len];
                                Buffer.BlockCopy(bin, offset + 5, x, 0, len);
                            }
                            fi.SetValue(obj, x);
                            // A negative len carries no data, so only the prefix is skipped.
                            offset += 5 + Math.Max(len, 0);
                        }
                        else
                        {
                            // Any other type, including enums, is read as a 4-byte int, the same
                            // width WritePayload uses for int and enum fields.
                            object v = BitConverter.ToInt32(bin, offset + 1);
                            fi.SetValue(obj, v);
                            offset += 5;
                        }
                    }
                }
            }
            catch { }

            // Whatever was filled before an exception is returned, because the empty catch
            // discards the exception.
            return (T)retobj;
        }

        /// <summary>
        /// Walks fields in the same order ReadPayload reads them. Pass 0 covers objMain, and an
        /// ArrayList field adds one pass per item, each appended after all of objMain's fields.
        /// Example: an int plus a two-item ArrayList gives 5 bytes for the int, then 5 for the list
        /// marker and count 2, then each item's fields in turn.
        /// </summary>
        public static byte[] WritePayload(object objMain)
        {
            if (objMain == null)
                return null;

            // A byte array is returned as the same array with no markers, so that payload is raw
            // bytes, not the field format.
            if (objMain.GetType() == typeof(byte[]))
                return (byte[])objMain;

            byte[] b = new byte[0];
            byte[] newb;
            int iterations = 0;
            object objCurrent;
            ArrayList currentList = null;
            // respone payload can have only one arraylist
            for (int k = 0; k <= iterations; k++)
            {
                if (iterations == 0)
                {
                    objCurrent = objMain;
                }
                else
                {
                    objCurrent = currentList[k - 1];
                }

                foreach (FieldInfo fi in ProtocolFieldCache.GetFields(objCurrent.GetType()))
                {
                    Type ft = fi.FieldType;
                    if (ft == typeof(ArrayList))
                    {
                        currentList = (ArrayList)fi.GetValue(objCurrent);
                        // A null list is written with count 0, so it reads back as an empty
                        // ArrayList, not null.
                        iterations = currentList != null ? currentList.Count : 0;
                        byte[] itb = BitConverter.GetBytes(iterations);
                        newb = new byte[b.Length + itb.Length + 1];
                        Buffer.BlockCopy(b, 0, newb, 0, b.Length);
                        newb[b.Length] = (byte)PassedTypes.tArrayList;
                        Buffer.BlockCopy(itb, 0, newb, b.Length + 1, itb.Length);
                        b = newb;
                    }
                    else if (ft == typeof(string))
                    {
                        string s = (string)fi.GetValue(objCurrent);
                        byte[] d = s == null ? null : Encoding.Unicode.GetBytes(s);
                        newb = new byte[b.Length + ((s == null) ? 0 : d.Length) + 5];
                        // The prefix is s.Length in chars, while the data is s.Length * 2 UTF-16
                        // bytes. For example, "ab" writes marker 2, count 2 and 4 data bytes, 9
                        // bytes in all. A null string is written like an empty one and reads back
                        // as string.Empty.
                        byte[] sl = BitConverter.GetBytes(s == null ? 0 : s.Length);
                        Buffer.BlockCopy(b, 0, newb, 0, b.Length);
                        newb[b.Length] = (byte)PassedTypes.tString;
                        Buffer.BlockCopy(sl, 0, newb, b.Length + 1, sl.Length);
                        if (s != null)
                            Buffer.BlockCopy(d, 0, newb, b.Length + 5, d.Length);
                        b = newb;
                    }
                    else if (ft == typeof(byte[]))
                    {
                        byte[] d = (byte[])fi.GetValue(objCurrent);
                        newb = new byte[b.Length + (d != null ? d.Length : 0) + 5];
                        // The prefix is the length in bytes; null and empty arrays both write 0
                        // and no data.
                        byte[] dl = BitConverter.GetBytes(d != null ? d.Length : 0);
                        Buffer.BlockCopy(b, 0, newb, 0, b.Length);
                        newb[b.Length] = (byte)PassedTypes.tBytes;
                        Buffer.BlockCopy(dl, 0, newb, b.Length + 1, dl.Length);
                        if (d != null)
                            Buffer.BlockCopy(d, 0, newb, b.Length + 5, d.Length);
                        b = newb;
                    }
                    else if (ft == typeof(long))
                    {
                        byte[] lb = BitConverter.GetBytes((long)fi.GetValue(objCurrent));
                        newb = new byte[b.Length + lb.Length + 1];
                        Buffer.BlockCopy(b, 0, newb, 0, b.Length);
                        newb[b.Length] = (byte)PassedTypes.tLong;
                        Buffer.BlockCopy(lb, 0, newb, b.Length + 1, lb.Length);
                        b = newb;
                    }
                    else if (ft == typeof(bool))
                    {
                        newb = new byte[b.Length + 2];
                        Buffer.BlockCopy(b, 0, newb, 0, b.Length);
                        newb[b.Length] = (byte)PassedTypes.tBool;
                        newb[b.Length + 1] = (byte)((((bool)fi.GetValue(objCurrent)) == false) ? 0 : 1);
                        b = newb;
                    }
                    else if (ft == typeof(DateTime))
                    {
                        byte[] db = BitConverter.GetBytes(((DateTime)fi.GetValue(objCurrent)).Ticks);
                        newb = new byte[b.Length + db.Length + 1];
                        Buffer.BlockCopy(b, 0, newb, 0, b.Length);
                        newb[b.Length] = (byte)PassedTypes.tDateTime;
                        Buffer.BlockCopy(db, 0, newb, b.Length + 1, db.Length);
                        b = newb;
                    }
                    else if (ft == typeof(uint))
                    {
                        byte[] ib = BitConverter.GetBytes((uint)fi.GetValue(objCurrent));
                        newb = new byte[b.Length + ib.Length + 1];
                        Buffer.BlockCopy(b, 0, newb, 0, b.Length);
                        newb[b.Length] = (byte)PassedTypes.tUInt;
                        Buffer.BlockCopy(ib, 0, newb, b.Length + 1, ib.Length);
                        b = newb;
                    }
                    else
                    {
                        // Non-int fields are tested by their base type, so enum fields match
                        // typeof(Enum) and are written as ints. The unbox to int needs the enum's
                        // underlying type to be int. Fields of any other type add no bytes.
                        if (ft != typeof(System.Int32))
                            ft = fi.FieldType.BaseType;
                        if (ft == typeof(int) || ft == typeof(Enum))
                        {
                            // socket parameters are int type
                            byte[] ib = BitConverter.GetBytes((int)fi.GetValue(objCurrent));
                            newb = new byte[b.Length + ib.Length + 1];
                            Buffer.BlockCopy(b, 0, newb, 0, b.Length);
                            newb[b.Length] = (byte)PassedTypes.tInt;
                            Buffer.BlockCopy(ib, 0, newb, b.Length + 1, ib.Length);
                            b = newb;
                        }
                    }
                }
            }
            return b;
        }

        /// <summary>
        /// Marker values: tInt is 1 and the rest follow by position up to tDateTime at 8.
        /// ReadPayload skips these markers without comparing them.
        /// </summary>
        private enum PassedTypes
        {
            tInt = 1,
            tString,
            tBytes,
            tLong,
            tBool,
            tArrayList,
            tUInt,
            tDateTime
        }
    }
}
