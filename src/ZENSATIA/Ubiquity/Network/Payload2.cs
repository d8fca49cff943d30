/*
 * Converts objects to and from a tagged binary payload by reflection, with an optional zlib step.
 * Writing walks the object's type. Each supported value becomes a one-byte PassedTypes tag
 * followed by fixed-size BitConverter bytes or a length-prefixed body; lists carry an item count
 * and structs a byte size, but the outermost struct is written as bare concatenated fields.
 * Compress then adds a one-byte flag, plus the uncompressed length when compressed. Reading strips
 * that prefix in Extract and walks the declared type T in ProtocolFieldCache order, so both sides
 * must agree on types and field order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;

using ZENSATIA;
using ZENSATIA.Compression;

namespace ZENSATIA.Ubiquity.Network
{
    internal partial class Payload2
    {
        private static partial class ReadHelpers
        {
            /// <summary>
            /// Reads the tag, an Int32 byte length, then that many UTF-16 bytes. A zero or negative
            /// length leaves string.Empty and consumes only the five header bytes; only a positive
            /// length is checked against the buffer. For "ab" the length is 4 and offset advances 1
            /// + 4 + 4 = 9.
            /// </summary>
            private static void UnSerialize(byte[] data, ref int offset, int count, out string value)
            {
                value = string.Empty;
                if (offset < count)
                {
                    offset++;
                    int length = BitConverter.ToInt32(data, offset);
                    offset += 4;
                    if (length > 0)
                    {
                        CheckLength(data, offset, length);
                        value = Encoding.Unicode.GetString(data, offset, length);
                        offset += length;
                    }
                }
            }

            /// <summary>
            /// Like every reader here, this skips the tag byte without checking it and reads only
            /// while offset is below count, the end of the enclosing record. Past that point the
            /// value stays at its default and nothing is consumed, so fields missing from shorter
            /// data read as zero.
            /// </summary>
            private static void UnSerialize(byte[] data, ref int offset, int count, out short value)
            {
                value = 0;
                if (offset < count)
                {
                    offset++;
                    value = BitConverter.ToInt16(data, offset);
                    offset += 2;
                }
            }

            private static void UnSerialize(byte[] data, ref int offset, int count, out ushort value)
            {
                value = 0;
                if (offset < count)
                {
                    offset++;
                    value = BitConverter.ToUInt16(data, offset);
                    offset += 2;
                }
            }

            /// <summary>
            /// Also serves enums, which travel as a four-byte Int32.
            /// </summary>
            private static void UnSerialize(byte[] data, ref int offset, int count, out int value)
            {
                value = 0;
                if (offset < count)
                {
                    offset++;
                    value = BitConverter.ToInt32(data, offset);
                    offset += 4;
                }
            }

            /// <summary>
            /// Unlike the string reader, the length is always checked, so a negative length throws.
            /// A zero length still advances past the header and returns null, so empty and null
            /// arrays both read back as null.
            /// </summary>
            private static void UnSerialize(byte[] data, ref int offset, int count, out byte[] value)
            {
                value = null;
                if (offset < count)
                {
                    offset++;
                    int length = BitConverter.ToInt32(data, offset);
                    offset += 4;
                    CheckLength(data, offset, length);
                    if (length > 0)
                    {
                        value = new byte[length];
                        Buffer.BlockCopy(data, offset, value, 0, length);
                    }
                    offset += length;
                }
            }

            private static void UnSerialize(byte[] data, ref int offset, int count, out long value)
            {
                value = 0L;
                if (offset < count)
                {
                    offset++;
                    value = BitConverter.ToInt64(data, offset);
                    offset += 8;
                }
            }

            private static void UnSerialize(byte[] data, ref int offset, int count, out ulong value)
            {
                value = 0uL;
                if (offset < count)
                {
                    offset++;
                    value = BitConverter.ToUInt64(data, offset);
                    offset += 8;
                }
            }

            /// <summary>
            /// The value is one byte read with BitConverter.ToBoolean, so any nonzero byte reads as
            /// true.
            /// </summary>
            private static void UnSerialize(byte[] data, ref int offset, int count, out bool value)
            {
                value = false;
                if (offset < count)
                {
                    offset++;
                    value = BitConverter.ToBoolean(data, offset);
                    offset++;
                }
            }

            /// <summary>
            /// Reads two Int64 values, 16 bytes after the tag: the DateTime ticks and then the
            /// offset ticks. The DateTime is built from ticks alone, so its Kind is Unspecified.
            /// </summary>
            private static void UnSerialize(byte[] data, ref int offset, int count, out MyDateTimeOffset value)
            {
                value = new MyDateTimeOffset();
                if (offset < count)
                {
                    offset++;
                    long ticks = BitConverter.ToInt64(data, offset);
                    offset += 8;
                    long offsetTicks = BitConverter.ToInt64(data, offset);
                    offset += 8;
                    value = new MyDateTimeOffset(new DateTime(ticks), new TimeSpan(offsetTicks));
                }
            }

            private static void UnSerialize(byte[] data, ref int offset, int count, out uint value)
            {
                value = 0u;
                if (offset < count)
                {
                    offset++;
                    value = BitConverter.ToUInt32(data, offset);
                    offset += 4;
                }
            }

            /// <summary>
            /// Bounds are measured against the whole buffer, not the enclosing record's count, so a
            /// length may run past a nested struct's declared size but never past data. Negative
            /// lengths also throw.
            /// </summary>
            private static void CheckLength(byte[] data, int offset, int length)
            {
                if (length < 0 || length > data.Length - offset)
                {
                    throw new ArgumentOutOfRangeException(nameof(length));
                }
            }

            /// <summary>
            /// Nested values always go through this overload, so only the outermost call treats a
            /// struct as bare fields without a tag and size.
            /// </summary>
            private static object ReadPayloadRecursive(byte[] data, ref int offset, int count, Type type)
            {
                return ReadPayloadRecursive(data, ref offset, count, type, firstRecursion: false);
            }

            /// <summary>
            /// Dispatches on the declared type, trying the fixed types before IsList and IsStruct.
            /// An unsupported type returns null and consumes no bytes, which matches the writer,
            /// since it emits nothing for such a type.
            /// </summary>
            private static object ReadPayloadRecursive(byte[] data, ref int offset, int count, Type type, bool firstRecursion)
            {
                if (type == typeof(short))
                {
                    UnSerialize(data, ref offset, count, out short value);
                    return value;
                }
                if (type == typeof(ushort))
                {
                    UnSerialize(data, ref offset, count, out ushort value);
                    return value;
                }
                if (type == typeof(int) || type.IsEnum)
                {
                    UnSerialize(data, ref offset, count, out int value);
                    return value;
                }
                if (type == typeof(uint))
                {
                    UnSerialize(data, ref offset, count, out uint value);
                    return value;
                }
                if (type == typeof(string))
                {
                    UnSerialize(data, ref offset, count, out string value);
                    return value;
                }
                if (type == typeof(bool))
                {
                    UnSerialize(data, ref offset, count, out bool value);
                    return value;
                }
                // DateTime is a non-primitive value type that IsStruct would accept, so it must be
                // matched here, before the struct branch.
                if (type == typeof(DateTime))
                {
                    UnSerialize(data, ref offset, count, out DateTime value);
                    return value;
                }
                if (type == typeof(MyDateTimeOffset))
                {
                    UnSerialize(data, ref offset, count, out MyDateTimeOffset value);
                    return value;
                }
                if (type == typeof(long))
                {
                    UnSerialize(data, ref offset, count, out long value);
                    return value;
                }
                if (type == typeof(ulong))
                {
                    UnSerialize(data, ref offset, count, out ulong value);
                    return value;
                }
                if (type == typeof(byte[]))
                {
                    UnSerialize(data, ref offset, count, out byte[] value);
                    return value;
                }
                // The list is created before the bounds check, so a list past the end of its
                // record reads as empty, not null.
                if (IsList(type))
                {
                    IList list = (IList)Activator.CreateInstance(type);
                    if (offset < count)
                    {
                        offset++;
                        int itemCount = BitConverter.ToInt32(data, offset);
                        offset += 4;
                        // Every encoded item takes at least its tag byte, so a count above the
                        // bytes left in data cannot be valid. Such a count throws before the loop,
                        // and so does a negative one.
                        CheckLength(data, offset, itemCount);
                        for (int i = 0; i < itemCount; i++)
                        {
                            // Elements are decoded by the declared generic argument and are
                            // limited by the same count as the list itself.
                            list.Add(ReadPayloadRecursive(data, ref offset, count, type.GetGenericArguments()[0]));
                        }
                    }
                    return list;
                }
                // The outermost struct has no tag or size, so its size is the whole extracted
                // buffer; a nested struct reads its tag and Int32 size first. A nested struct past
                // the end of its record keeps size 0, so all its fields read as defaults.
                if (IsStruct(type))
                {
                    object obj = Activator.CreateInstance(type);
                    int size = 0;
                    if (firstRecursion)
                    {
                        size = count;
                    }
                    else if (offset < count)
                    {
                        offset++;
                        size = BitConverter.ToInt32(data, offset);
                        offset += 4;
                    }
                    int startOffset = offset;
                    // Each field is limited to startOffset + size, so when this type declares more
                    // fields than the record holds, the extra fields read as defaults.
                    foreach (FieldInfo fieldInfo in ProtocolFieldCache.GetFields(type))
                    {
                        fieldInfo.SetValue(obj, ReadPayloadRecursive(data, ref offset, startOffset + size, fieldInfo.FieldType));
                    }
                    // Skips any bytes left in the record, such as fields this type does not
                    // declare, so the next sibling starts at the right place. A 20-byte record
                    // whose known fields use 14 bytes moves the offset ahead by 6.
                    if (offset < startOffset + size)
                    {
                        offset = startOffset + size;
                    }
                    return obj;
                }
                return null;
            }

            /// <summary>
            /// A null input skips Extract and reads with a count of zero. A struct T then comes
            /// back with every field at its default: 0, false, string.Empty, a null byte array or
            /// an empty list.
            /// </summary>
            public static T ReadPayload<T>(byte[] data)
            {
                if (data != null)
                {
                    Extract(ref data);
                }
                int offset = 0;
                return (T)ReadPayloadRecursive(data, ref offset, data?.Length ?? 0, typeof(T), firstRecursion: true);
            }
        }

        private static class WriteHelpers
        {
            /// <summary>
            /// Writes the tag, an Int32 byte length and the UTF-16 bytes. Null is written with
            /// length 0 and reads back as string.Empty, the same as an empty string. "ab" becomes 1
            /// + 4 + 4 = 9 bytes.
            /// </summary>
            private static byte[] Serialize(string value)
            {
                if (value != null)
                {
                    byte[] bytes = Encoding.Unicode.GetBytes(value);
                    byte[] lengthBytes = BitConverter.GetBytes(bytes.Length);
                    byte[] array = new byte[bytes.Length + lengthBytes.Length + 1];
                    array[0] = (byte)PassedTypes.tString;
                    Buffer.BlockCopy(lengthBytes, 0, array, 1, lengthBytes.Length);
                    Buffer.BlockCopy(bytes, 0, array, 1 + lengthBytes.Length, bytes.Length);
                    return array;
                }
                byte[] zeroLength = BitConverter.GetBytes(0);
                byte[] empty = new byte[zeroLength.Length + 1];
                empty[0] = (byte)PassedTypes.tString;
                Buffer.BlockCopy(zeroLength, 0, empty, 1, zeroLength.Length);
                return empty;
            }

            /// <summary>
            /// Fixed-size writers emit one tag byte plus the BitConverter bytes: 3 bytes for short
            /// and ushort, 5 for int and uint, 9 for long and ulong.
            /// </summary>
            private static byte[] Serialize(short value)
            {
                byte[] bytes = BitConverter.GetBytes(value);
                byte[] array = new byte[1 + bytes.Length];
                array[0] = (byte)PassedTypes.tShort;
                Buffer.BlockCopy(bytes, 0, array, 1, bytes.Length);
                return array;
            }

            private static byte[] Serialize(ushort value)
            {
                byte[] bytes = BitConverter.GetBytes(value);
                byte[] array = new byte[1 + bytes.Length];
                array[0] = (byte)PassedTypes.tUShort;
                Buffer.BlockCopy(bytes, 0, array, 1, bytes.Length);
                return array;
            }

            private static byte[] Serialize(int value)
            {
                byte[] bytes = BitConverter.GetBytes(value);
                byte[] array = new byte[1 + bytes.Length];
                array[0] = (byte)PassedTypes.tInt;
                Buffer.BlockCopy(bytes, 0, array, 1, bytes.Length);
                return array;
            }

            /// <summary>
            /// A null array is written like an empty one, as the tag plus a zero length, and reads
            /// back as null.
            /// </summary>
            private static byte[] Serialize(byte[] value)
            {
                int num = value == null ? 0 : value.Length;
                byte[] bytes = BitConverter.GetBytes(num);
                byte[] array = new byte[1 + bytes.Length + num];
                array[0] = (byte)PassedTypes.tBytes;
                Buffer.BlockCopy(bytes, 0, array, 1, bytes.Length);
                if (value != null)
                {
                    Buffer.BlockCopy(value, 0, array, 1 + bytes.Length, value.Length);
                }
                return array;
            }

            private static byte[] Serialize(long value)
            {
                byte[] bytes = BitConverter.GetBytes(value);
                byte[] array = new byte[1 + bytes.Length];
                array[0] = (byte)PassedTypes.tLong;
                Buffer.BlockCopy(bytes, 0, array, 1, bytes.Length);
                return array;
            }

            private static byte[] Serialize(ulong value)
            {
                byte[] bytes = BitConverter.GetBytes(value);
                byte[] array = new byte[1 + bytes.Length];
                array[0] = (byte)PassedTypes.tULong;
                Buffer.BlockCopy(bytes, 0, array, 1, bytes.Length);
                return array;
            }

            /// <summary>
            /// BitConverter gives one byte for a bool, so the record is 2 bytes.
            /// </summary>
            private static byte[] Serialize(bool value)
            {
                byte[] bytes = BitConverter.GetBytes(value);
                byte[] array = new byte[1 + bytes.Length];
                array[0] = (byte)PassedTypes.tBool;
                Buffer.BlockCopy(bytes, 0, array, 1, bytes.Length);
                return array;
            }

            /// <summary>
            /// Writes the tag plus the 8-byte tick count, 9 bytes in all; the DateTime's Kind is
            /// not written.
            /// </summary>
            private static byte[] Serialize(DateTime value)
            {
                byte[] bytes = BitConverter.GetBytes((ulong)value.Ticks);
                byte[] array = new byte[1 + bytes.Length];
                array[0] = (byte)PassedTypes.tDateTime;
                Buffer.BlockCopy(bytes, 0, array, 1, bytes.Length);
                return array;
            }

            /// <summary>
            /// Writes 17 bytes: the tag, the DateTime ticks and the offset ticks. In the default
            /// unchecked context the ulong casts keep the bit pattern, so a negative offset reads
            /// back through ToInt64 unchanged; the DateTime's Kind is not sent.
            /// </summary>
            private static byte[] Serialize(MyDateTimeOffset value)
            {
                byte[] bytes = BitConverter.GetBytes((ulong)value.DateTime.Ticks);
                byte[] offsetBytes = BitConverter.GetBytes((ulong)value.Offset.Ticks);
                byte[] array = new byte[1 + bytes.Length + offsetBytes.Length];
                array[0] = (byte)PassedTypes.tDateTimeOffset;
                Buffer.BlockCopy(bytes, 0, array, 1, bytes.Length);
                Buffer.BlockCopy(offsetBytes, 0, array, 1 + bytes.Length, offsetBytes.Length);
                return array;
            }

            private static byte[] Serialize(uint value)
            {
                byte[] bytes = BitConverter.GetBytes(value);
                byte[] array = new byte[1 + bytes.Length];
                array[0] = (byte)PassedTypes.tUInt;
                Buffer.BlockCopy(bytes, 0, array, 1, bytes.Length);
                return array;
            }

            /// <summary>
            /// Nested fields and list items use this overload, so each carries its own tag and, for
            /// structs, a size.
            /// </summary>
            private static byte[] WritePayloadRecursive(object obj, Type type)
            {
                return WritePayloadRecursive(obj, type, firstRecursion: false);
            }

            private static byte[] WritePayloadRecursive(object obj, Type type, bool firstRecursion)
            {
                // A null list is written as an empty one, as its reader expects a list there.
                if (obj == null && type != typeof(string) && type != typeof(byte[]) && !IsList(type))
                {
                    return null;
                }
                // Branch order mirrors the reader, with DateTime and MyDateTimeOffset ahead of
                // IsStruct and enums cast to int, so both sides produce and consume the same
                // bytes.
                if (type == typeof(short))
                {
                    return Serialize((short)obj);
                }
                if (type == typeof(ushort))
                {
                    return Serialize((ushort)obj);
                }
                if (type == typeof(int) || type.IsEnum)
                {
                    return Serialize((int)obj);
                }
                if (type == typeof(uint))
                {
                    return Serialize((uint)obj);
                }
                if (type == typeof(string))
                {
                    return Serialize((string)obj);
                }
                if (type == typeof(bool))
                {
                    return Serialize((bool)obj);
                }
                if (type == typeof(DateTime))
                {
                    return Serialize((DateTime)obj);
                }
                if (type == typeof(MyDateTimeOffset))
                {
                    return Serialize((MyDateTimeOffset)obj);
                }
                if (type == typeof(long))
                {
                    return Serialize((long)obj);
                }
                if (type == typeof(ulong))
                {
                    return Serialize((ulong)obj);
                }
                if (type == typeof(byte[]))
                {
                    return Serialize((byte[])obj);
                }
                if (IsList(type))
                {
                    IList list = (IList)(obj ?? Activator.CreateInstance(type));
                    List<byte[]> items = new List<byte[]>();
                    foreach (object item in list)
                    {
                        // Elements are typed by the list object's own generic argument and written
                        // as nested values, each with its own tag.
                        items.Add(WritePayloadRecursive(item, list.GetType().GetGenericArguments()[0]));
                    }
                    // The layout is the tag, an Int32 item count, then the items back to back; a
                    // List<int> of three items takes 1 + 4 + 3 × 5 = 20 bytes.
                    byte[] countBytes = BitConverter.GetBytes(list.Count);
                    int size = 1 + countBytes.Length;
                    foreach (byte[] item in items)
                    {
                        size += item.Length;
                    }
                    byte[] array = new byte[size];
                    array[0] = (byte)PassedTypes.tList;
                    Buffer.BlockCopy(countBytes, 0, array, 1, countBytes.Length);
                    int position = 1 + countBytes.Length;
                    foreach (byte[] item in items)
                    {
                        Buffer.BlockCopy(item, 0, array, position, item.Length);
                        position += item.Length;
                    }
                    return array;
                }
                if (IsStruct(type))
                {
                    // The outermost struct is written as bare concatenated fields with no tag or
                    // size, and the reader makes up for this by taking the whole buffer as its
                    // size. An int field plus the string "ab" gives 5 + 9 = 14 bytes.
                    if (firstRecursion)
                    {
                        List<byte[]> parts = new List<byte[]>();
                        foreach (FieldInfo fieldInfo in ProtocolFieldCache.GetFields(obj.GetType()))
                        {
                            parts.Add(WritePayloadRecursive(fieldInfo.GetValue(obj), fieldInfo.FieldType));
                        }
                        int size = 0;
                        foreach (byte[] part in parts)
                        {
                            size += part.Length;
                        }
                        byte[] result = new byte[size];
                        int position = 0;
                        foreach (byte[] part in parts)
                        {
                            Buffer.BlockCopy(part, 0, result, position, part.Length);
                            position += part.Length;
                        }
                        return result;
                    }
                    // A nested struct is the tag, the Int32 byte size of its fields, then the
                    // fields, so the reader can skip fields it does not know. The 14 bytes of
                    // fields above become 19 bytes here.
                    List<byte[]> fieldParts = new List<byte[]>();
                    foreach (FieldInfo fieldInfo in ProtocolFieldCache.GetFields(obj.GetType()))
                    {
                        fieldParts.Add(WritePayloadRecursive(fieldInfo.GetValue(obj), fieldInfo.FieldType));
                    }
                    int fieldsSize = 0;
                    foreach (byte[] part in fieldParts)
                    {
                        fieldsSize += part.Length;
                    }
                    byte[] sizeBytes = BitConverter.GetBytes(fieldsSize);
                    byte[] record = new byte[1 + sizeBytes.Length + fieldsSize];
                    record[0] = (byte)PassedTypes.tStruct;
                    Buffer.BlockCopy(sizeBytes, 0, record, 1, sizeBytes.Length);
                    int recordPosition = 1 + sizeBytes.Length;
                    foreach (byte[] part in fieldParts)
                    {
                        Buffer.BlockCopy(part, 0, record, recordPosition, part.Length);
                        recordPosition += part.Length;
                    }
                    return record;
                }
                // Unsupported types write no bytes, and the reader returns null for them without
                // consuming any, so the two stay in step.
                return new byte[0];
            }

            /// <summary>
            /// A null object gives null, with no flag byte. Otherwise the outermost value is
            /// written bare and then wrapped by Compress.
            /// </summary>
            public static byte[] WritePayload(object obj, bool compress)
            {
                if (obj == null)
                {
                    return null;
                }
                byte[] array = WritePayloadRecursive(obj, obj.GetType(), firstRecursion: true);
                Compress(ref array, compress);
                return array;
            }
        }

        /// <summary>
        /// These tag values are written as the first byte of every nested value. The reader skips
        /// the tag without checking it, so decoding relies only on both sides walking the same
        /// declared types in the same order.
        /// </summary>
        internal enum PassedTypes
        {
            tInt = 1,
            tString,
            tBytes,
            tLong,
            tBool,
            tArrayList,
            tUInt,
            tDateTime,
            tULong,
            tShort,
            tUShort,
            tDateTimeOffset,
            tList,
            tStruct
        }

        /// <summary>
        /// Holds no state; every member of Payload2 is static.
        /// </summary>
        public Payload2()
        {
        }

        /// <summary>
        /// Accepts value types that are not primitive, not generic and not enums, which includes
        /// DateTime, so the dispatchers test such types before this check.
        /// </summary>
        private static bool IsStruct(Type type)
        {
            return !type.IsPrimitive && type.IsValueType && !type.IsGenericType && !type.IsEnum;
        }

        /// <summary>
        /// Matches only constructed List&lt;T&gt;; other collections, and arrays other than byte[],
        /// are not treated as lists.
        /// </summary>
        private static bool IsList(Type type)
        {
            return type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>);
        }

        /// <summary>
        /// Prefixes the payload with a one-byte flag from BitConverter. When compressing, true is
        /// followed by the Int32 uncompressed length and the zlib output; otherwise false is
        /// followed by the data unchanged.
        /// </summary>
        private static void Compress(ref byte[] data, bool compress)
        {
            if (compress)
            {
                try
                {
                    byte[] compressed = ZLib.Compress(data);
                    byte[] flag = BitConverter.GetBytes(value: true);
                    // The original length is stored so Extract can pass the exact output size to
                    // ZLib.Uncompress.
                    byte[] lengthBytes = BitConverter.GetBytes(data.Length);
                    byte[] result = new byte[flag.Length + lengthBytes.Length + compressed.Length];
                    Buffer.BlockCopy(flag, 0, result, 0, flag.Length);
                    Buffer.BlockCopy(lengthBytes, 0, result, flag.Length, lengthBytes.Length);
                    Buffer.BlockCopy(compressed, 0, result, flag.Length + lengthBytes.Length, compressed.Length);
                    data = result;
                }
                catch
                {
                    // The payload is sent uncompressed, with its flag byte, when compression fails.
                    Compress(ref data, false);
                }
            }
            else
            {
                byte[] flag = BitConverter.GetBytes(value: false);
                byte[] result = new byte[flag.Length + data.Length];
                Buffer.BlockCopy(flag, 0, result, 0, flag.Length);
                Buffer.BlockCopy(data, 0, result, flag.Length, data.Length);
                data = result;
            }
        }

        /// <summary>
        /// Undoes Compress in place. The literals 5 and 1 are the one-byte flag plus the four-byte
        /// length, and they must match the sizes BitConverter gives for bool and int in Compress.
        /// </summary>
        private static void Extract(ref byte[] data)
        {
            if (BitConverter.ToBoolean(data, 0))
            {
                int rawLength = BitConverter.ToInt32(data, 1);
                byte[] compressed = new byte[data.Length - 5];
                Buffer.BlockCopy(data, 5, compressed, 0, compressed.Length);
                data = compressed;
                try
                {
                    data = ZLib.Uncompress(data, rawLength);
                }
                catch
                {
                }
            }
            else
            {
                byte[] body = new byte[data.Length - 1];
                Buffer.BlockCopy(data, 1, body, 0, body.Length);
                data = body;
            }
        }

        /// <summary>
        /// Entry point for decoding. T must be the type the payload was written from, or the fields
        /// are read against the wrong layout.
        /// </summary>
        public static T Read<T>(byte[] data)
        {
            return ReadHelpers.ReadPayload<T>(data);
        }

        /// <summary>
        /// Entry point for encoding. The compress flag chooses only the prefix form; the field
        /// bytes are the same either way.
        /// </summary>
        public static byte[] Write(object obj, bool compress)
        {
            return WriteHelpers.WritePayload(obj, compress);
        }
    }
}
