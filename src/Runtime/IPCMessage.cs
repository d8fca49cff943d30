namespace Runtime
{
    /// <description>
    /// A message of the IPC Communication
    /// </description>
	class IPCMessage
	{
		/// <summary>
		/// The header.
		/// </summary>
		public IPCMessageHeader header;

		/// <summary>
		/// The payload.
		/// </summary>
		public byte[] payload;
	}
}
