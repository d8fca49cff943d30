namespace ZENSATIA.Ubiquity.Network
{
	/// <summary>
	/// Structure used to describe a file or a directory.
	/// </summary>
	[ProtocolStruct]
	internal struct ECFileDescriptor
	{
		/// <summary>
		/// IsFolder separates directories from files under the same Name field.
		/// </summary>
		[StructField(0)]
		public string Name;

		[StructField(1)]
		public bool IsFolder;
	}
}
