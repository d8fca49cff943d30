namespace ZENSATIA.Ubiquity.Network
{
	/// <summary>
	/// Structure used to execute a command,
	/// </summary>
	[ProtocolStruct]
	internal struct ECExecuteCommand
	{
		/// <summary>
		/// Command and Arguments travel as separate strings.
		/// </summary>
		[StructField(0)]
		public string Command;

		[StructField(1)]
		public string Arguments;
	}
}
