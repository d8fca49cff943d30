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
            private static void UnSerialize(byte[] data, ref int offset, int count, out string value)
            {
                string result = string.Empty;
                if (offset < count)
                {
                    offset++;
                    int num = BitConverter.ToInt32(data, offset);
                    offset += 4;
                    if (num > 0)
                    {
                        CheckLength(data, offset, num);
                        result = Encoding.Unicode.GetString(data, offset, num);
                        offset += num;
                    }
                }
                value = result;
            }

            private static void UnSerialize(byte[] data, ref int offset, int count, out short value)
            {
                short num = 0;
                if (offset < count)
                {
                    offset++;
                    num = BitConverter.ToInt16(data, offset);
                    offset += 2;
                }
                value = num;
            }

            private static void UnSerialize(byte[] data, ref int offset, int count, out ushort value)
            {
                ushort num = 0;
                if (offset < count)
                {
                    offset++;
                    num = BitConverter.ToUInt16(data, offset);
                    offset += 2;
                }
                value = num;
            }

            private static void UnSerialize(byte[] data, ref int offset, int count, out int value)
            {
                int num = 0;
                if (offset < count)
                {
                    offset++;
                    num = BitConverter.ToInt32(data, offset);
                    offset += 4;
                }
                value = num;
            }

            private static void UnSerialize(byte[] data, ref int offset, int count, out byte[] value)
            {
                byte[] result = null;
                if (offset < count)
                {
                    offset++;
                    int num = BitConverter.ToInt32(data, offset);
                    offset += 4;
                    CheckLength(data, offset, num);
                    if (num > 0)
                    {
                        result = new byte[num];
                        Buffer.BlockCopy(data, offset, result, 0, num);
                    }
                    offset += num;
                }
                value = result;
            }

            private static void UnSerialize(byte[] data, ref int offset, int count, out long value)
            {
                long num = 0L;
                if (offset < count)
                {
                    offset++;
                    num = BitConverter.ToInt64(data, offset);
                    offset += 8;
                }
                value = num;
            }

            private static void UnSerialize(byte[] data, ref int offset, int count, out ulong value)
            {
                ulong num = 0uL;
                if (offset < count)
                {
                    offset++;
                    num = BitConverter.ToUInt64(data, offset);
                    offset += 8;
                }
                value = num;
            }

            private static void UnSerialize(byte[] data, ref int offset, int count, out bool value)
            {
                bool flag = false;
                if (offset < count)
                {
                    offset++;
                    flag = BitConverter.ToBoolean(data, offset);
                    offset++;
                }
                value = flag;
            }

            private static void UnSerialize(byte[] data, ref int offset, int count, out MyDateTimeOffset value)
            {
                MyDateTimeOffset result = new MyDateTimeOffset();
                if (offset < count)
                {
                    offset++;
                    long ticks = BitConverter.ToInt64(data, offset);
                    offset += 8;
                    long ticks2 = BitConverter.ToInt64(data, offset);
                    offset += 8;
                    result = new MyDateTimeOffset(new DateTime(ticks), new TimeSpan(ticks2));
                }
                value = result;
            }

            private static void UnSerialize(byte[] data, ref int offset, int count, out uint value)
            {
                uint num = 0u;
                if (offset < count)
                {
                    offset++;
                    num = BitConverter.ToUInt32(data, offset);
                    offset += 4;
                }
                value = num;
            }

            private static void CheckLength(byte[] data, int offset, int length)
            {
                if (length < 0 || length > data.Length - offset)
                {
                    throw new ArgumentOutOfRangeException(nameof(length));
                }
            }

            private static object ReadPayloadRecursive(byte[] data, ref int offset, int count, Type type)
            {
                return ReadPayloadRecursive(data, ref offset, count, type, firstRecursion: false);
            }

            private static object ReadPayloadRecursive(byte[] data, ref int offset, int count, Type type, bool firstRecursion)
            {
                if (type == typeof(short))
                {
                    UnSerialize(data, ref offset, count, out short value);
                    return value;
                }
                if (type == typeof(ushort))
                {
                    UnSerialize(data, ref offset, count, out ushort value2);
                    return value2;
                }
                if (type == typeof(int) || type.IsEnum)
                {
                    UnSerialize(data, ref offset, count, out int value3);
                    return value3;
                }
                if (type == typeof(uint))
                {
                    UnSerialize(data, ref offset, count, out uint value4);
                    return value4;
                }
                if (type == typeof(string))
                {
                    string value5 = string.Empty;
                    UnSerialize(data, ref offset, count, out value5);
                    return value5;
                }
                if (type == typeof(bool))
                {
                    UnSerialize(data, ref offset, count, out bool value6);
                    return value6;
                }
                if (type == typeof(DateTime))
                {
                    UnSerialize(data, ref offset, count, out DateTime value7);
                    return value7;
                }
                if (type == typeof(MyDateTimeOffset))
                {
                    UnSerialize(data, ref offset, count, out MyDateTimeOffset value8);
                    return value8;
                }
                if (type == typeof(long))
                {
                    UnSerialize(data, ref offset, count, out long value9);
                    return value9;
                }
                if (type == typeof(ulong))
                {
                    UnSerialize(data, ref offset, count, out ulong value10);
                    return value10;
                }
                if (type == typeof(byte[]))
                {
                    byte[] value11 = new byte[0];
                    UnSerialize(data, ref offset, count, out value11);
                    return value11;
                }
                if (IsList(type))
                {
                    object value12 = Activator.CreateInstance(type);
                    IList iList = (IList)value12;
                    if (offset < count)
                    {
                        offset++;
                        int num = BitConverter.ToInt32(data, offset);
                        offset += 4;
                        CheckLength(data, offset, num);
                        for (int i = 0; i < num; i++)
                        {
                            iList.Add(ReadPayloadRecursive(data, ref offset, count, type.GetGenericArguments()[0]));
                        }
                    }
                    return iList;
                }
                if (IsStruct(type))
                {
                    object obj = Activator.CreateInstance(type);
                    int num2 = 0;
                    if (firstRecursion)
                    {
                        num2 = count;
                    }
                    else if (offset < count)
                    {
                        offset++;
                        num2 = BitConverter.ToInt32(data, offset);
                        offset += 4;
                    }
                    int startOffset = offset;
                    foreach (FieldInfo fieldInfo in ProtocolFieldCache.GetFields(type))
                    {
                        fieldInfo.SetValue(obj, ReadPayloadRecursive(data, ref offset, startOffset + num2, fieldInfo.FieldType));
                    }
                    if (offset < startOffset + num2)
                    {
                        offset = startOffset + num2;
                    }
                    return obj;
                }
                return null;
            }

            public static T ReadPayload<T>(byte[] data)
            {
                if (data != null)
                {
                    Extract(ref data);
                }
                int offset = 0;
                object obj = ReadPayloadRecursive(data, ref offset, data?.Length ?? 0, typeof(T), firstRecursion: true);
                return (T)obj;
            }
        }

        private static class WriteHelpers
        {
            private static byte[] Serialize(string value)
            {
                if (value != null)
                {
                    byte[] bytes = Encoding.Unicode.GetBytes(value);
                    byte[] bytes2 = BitConverter.GetBytes(bytes.Length);
                    byte[] array = new byte[bytes.Length + bytes2.Length + 1];
                    array[0] = 2;
                    Buffer.BlockCopy(bytes2, 0, array, 1, bytes2.Length);
                    Buffer.BlockCopy(bytes, 0, array, 1 + bytes2.Length, bytes.Length);
                    return array;
                }
                byte[] bytes3 = BitConverter.GetBytes(0);
                byte[] array2 = new byte[bytes3.Length + 1];
                array2[0] = 2;
                Buffer.BlockCopy(bytes3, 0, array2, 1, bytes3.Length);
                return array2;
            }

            private static byte[] Serialize(short value)
            {
                byte[] bytes = BitConverter.GetBytes(value);
                byte[] array = new byte[1 + bytes.Length];
                array[0] = 10;
                Buffer.BlockCopy(bytes, 0, array, 1, bytes.Length);
                return array;
            }

            private static byte[] Serialize(ushort value)
            {
                byte[] bytes = BitConverter.GetBytes(value);
                byte[] array = new byte[1 + bytes.Length];
                array[0] = 11;
                Buffer.BlockCopy(bytes, 0, array, 1, bytes.Length);
                return array;
            }

            private static byte[] Serialize(int value)
            {
                byte[] bytes = BitConverter.GetBytes(value);
                byte[] array = new byte[1 + bytes.Length];
                array[0] = 1;
                Buffer.BlockCopy(bytes, 0, array, 1, bytes.Length);
                return array;
            }

            private static byte[] Serialize(byte[] value)
            {
                int num = value == null ? 0 : value.Length;
                byte[] bytes = BitConverter.GetBytes(num);
                byte[] array = new byte[1 + bytes.Length + num];
                array[0] = 3;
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
                array[0] = 4;
                Buffer.BlockCopy(bytes, 0, array, 1, bytes.Length);
                return array;
            }

            private static byte[] Serialize(ulong value)
            {
                byte[] bytes = BitConverter.GetBytes(value);
                byte[] array = new byte[1 + bytes.Length];
                array[0] = 9;
                Buffer.BlockCopy(bytes, 0, array, 1, bytes.Length);
                return array;
            }

            private static byte[] Serialize(bool value)
            {
                byte[] bytes = BitConverter.GetBytes(value);
                byte[] array = new byte[1 + bytes.Length];
                array[0] = 5;
                Buffer.BlockCopy(bytes, 0, array, 1, bytes.Length);
                return array;
            }

            private static byte[] Serialize(DateTime value)
            {
                byte[] bytes = BitConverter.GetBytes((ulong)value.Ticks);
                byte[] array = new byte[1 + bytes.Length];
                array[0] = 8;
                Buffer.BlockCopy(bytes, 0, array, 1, bytes.Length);
                return array;
            }

            private static byte[] Serialize(MyDateTimeOffset value)
            {
                byte[] bytes = BitConverter.GetBytes((ulong)value.DateTime.Ticks);
                byte[] bytes2 = BitConverter.GetBytes((ulong)value.Offset.Ticks);
                byte[] array = new byte[1 + bytes.Length + bytes2.Length];
                array[0] = 12;
                Buffer.BlockCopy(bytes, 0, array, 1, bytes.Length);
                Buffer.BlockCopy(bytes2, 0, array, 1 + bytes.Length, bytes2.Length);
                return array;
            }

            private static byte[] Serialize(uint value)
            {
                byte[] bytes = BitConverter.GetBytes(value);
                byte[] array = new byte[1 + bytes.Length];
                array[0] = 7;
                Buffer.BlockCopy(bytes, 0, array, 1, bytes.Length);
                return array;
            }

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
                    List<byte[]> list2 = new List<byte[]>();
                    object value;
                    foreach (object item in list)
                    {
                        value = item;
                        list2.Add(WritePayloadRecursive(value, list.GetType().GetGenericArguments()[0]));
                    }
                    byte[] bytes = BitConverter.GetBytes(list.Count);
                    int num = 1 + bytes.Length;
                    foreach (byte[] item2 in list2)
                    {
                        num += item2.Length;
                    }
                    byte[] array = new byte[num];
                    array[0] = 13;
                    Buffer.BlockCopy(bytes, 0, array, 1, bytes.Length);
                    int num2 = 1 + bytes.Length;
                    foreach (byte[] item3 in list2)
                    {
                        Buffer.BlockCopy(item3, 0, array, num2, item3.Length);
                        num2 += item3.Length;
                    }
                    return array;
                }
                if (IsStruct(type))
                {
                    if (firstRecursion)
                    {
                        List<byte[]> list3 = new List<byte[]>();
                        foreach (FieldInfo fieldInfo in ProtocolFieldCache.GetFields(obj.GetType()))
                        {
                            list3.Add(WritePayloadRecursive(fieldInfo.GetValue(obj), fieldInfo.FieldType));
                        }
                        int num3 = 0;
                        foreach (byte[] item4 in list3)
                        {
                            num3 += item4.Length;
                        }
                        int num4 = num3;
                        byte[] array2 = new byte[num4];
                        int num5 = 0;
                        foreach (byte[] item5 in list3)
                        {
                            Buffer.BlockCopy(item5, 0, array2, num5, item5.Length);
                            num5 += item5.Length;
                        }
                        return array2;
                    }
                    List<byte[]> list4 = new List<byte[]>();
                    foreach (FieldInfo fieldInfo2 in ProtocolFieldCache.GetFields(obj.GetType()))
                    {
                        list4.Add(WritePayloadRecursive(fieldInfo2.GetValue(obj), fieldInfo2.FieldType));
                    }
                    int num6 = 0;
                    foreach (byte[] item6 in list4)
                    {
                        num6 += item6.Length;
                    }
                    byte[] bytes2 = BitConverter.GetBytes(num6);
                    int num7 = 1 + bytes2.Length + num6;
                    byte[] array3 = new byte[num7];
                    array3[0] = 14;
                    Buffer.BlockCopy(bytes2, 0, array3, 1, bytes2.Length);
                    int num8 = 1 + bytes2.Length;
                    foreach (byte[] item7 in list4)
                    {
                        Buffer.BlockCopy(item7, 0, array3, num8, item7.Length);
                        num8 += item7.Length;
                    }
                    return array3;
                }
                return new byte[0];
            }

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

        public Payload2()
        {
        }

        private static bool IsStruct(Type type)
        {
            return !type.IsPrimitive && type.IsValueType && !type.IsGenericType && !type.IsEnum;
        }

        private static bool IsList(Type type)
        {
            return type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>);
        }

        private static void Compress(ref byte[] data, bool compress)
        {
            if (compress)
            {
                try
                {
                    byte[] array = ZLib.Compress(data);
                    byte[] bytes = BitConverter.GetBytes(value: true);
                    byte[] bytes2 = BitConverter.GetBytes(data.Length);
                    byte[] array2 = new byte[bytes.Length + bytes2.Length + array.Length];
                    Buffer.BlockCopy(bytes, 0, array2, 0, bytes.Length);
                    Buffer.BlockCopy(bytes2, 0, array2, bytes.Length, bytes2.Length);
                    Buffer.BlockCopy(array, 0, array2, bytes.Length + bytes2.Length, array.Length);
                    data = array2;
                }
                catch
                {
                    // The payload is sent uncompressed, with its flag byte, when compression fails.
                    Compress(ref data, false);
                }
            }
            else
            {
                byte[] bytes3 = BitConverter.GetBytes(value: false);
                byte[] array3 = new byte[bytes3.Length + data.Length];
                Buffer.BlockCopy(bytes3, 0, array3, 0, bytes3.Length);
                Buffer.BlockCopy(data, 0, array3, bytes3.Length, data.Length);
                data = array3;
            }
        }

        private static void Extract(ref byte[] data)
        {
            if (BitConverter.ToBoolean(data, 0))
            {
                int rawLength = BitConverter.ToInt32(data, 1);
                byte[] array = new byte[data.Length - 5];
                Buffer.BlockCopy(data, 5, array, 0, array.Length);
                data = array;
                try
                {
                    byte[] array2 = ZLib.Uncompress(data, rawLength);
                    data = array2;
                }
                catch
                {
                }
            }
            else
            {
                byte[] array3 = new byte[data.Length - 1];
                Buffer.BlockCopy(data, 1, array3, 0, array3.Length);
                data = array3;
            }
        }

        public static T Read<T>(byte[] data)
        {
            return ReadHelpers.ReadPayload<T>(data);
        }

        public static byte[] Write(object obj, bool compress)
        {
            return WriteHelpers.WritePayload(obj, compress);
        }
    }
}
