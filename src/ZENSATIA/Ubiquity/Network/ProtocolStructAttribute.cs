using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Reflection;

namespace ZENSATIA.Ubiquity.Network
{
    /// <summary>
    /// Marks a struct that travels on the wire; its fields are serialized in StructField order.
    /// </summary>
    [AttributeUsage(AttributeTargets.Struct | AttributeTargets.Class)]
    internal sealed class ProtocolStructAttribute : Attribute
    {
    }

    /// <summary>
    /// Gives a field its place in the serialized order: fields go out by ascending index, whatever
    /// order they are declared in.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    internal sealed class StructFieldAttribute : Attribute
    {
        public StructFieldAttribute(int index)
        {
            Index = index;
        }

        public int Index { get; }
    }

    /// <summary>
    /// The serialized fields of each protocol type, read once by reflection and kept.
    /// </summary>
    internal static class ProtocolFieldCache
    {
        private static readonly ConcurrentDictionary<Type, FieldInfo[]> cache = new ConcurrentDictionary<Type, FieldInfo[]>();

        /// <summary>
        /// The instance fields that carry a StructField attribute, ordered by its index.
        /// </summary>
        public static FieldInfo[] GetFields(Type type)
        {
            return cache.GetOrAdd(type, t => t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .Where(f => f.GetCustomAttribute<StructFieldAttribute>() != null)
                .OrderBy(f => f.GetCustomAttribute<StructFieldAttribute>().Index)
                .ToArray());
        }
    }

    internal static class Protocol
    {
        /// <summary>
        /// The value a DateTime field takes when the payload ends before it.
        /// </summary>
        public static readonly DateTime UnsetDate = DateTime.MinValue;
    }
}
