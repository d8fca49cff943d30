namespace Runtime
{
	class IPCPeerFactory
	{
		private static object lockObject = new object ();
		private static IPCPeerFactory instance = null;

		#region Singleton basic stuff
		/// <summary>
        /// Gets the singleton instance.
		/// </summary>
		public static IPCPeerFactory Instance
		{
			get
			{
				// Double-checked locking, so only the first access takes the lock.
				if (instance == null) {
					lock (lockObject) {
						if (instance == null) {
							instance = new IPCPeerFactory ();
						}
					}
				}
				return instance;
			}
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		public IPCPeerFactory ()
		{		
		}
		#endregion

        /// <summary>
        /// Internal platform dependent implementation
        /// </summary>
        /// <returns></returns>
        public IPCPeerBase CreateIPCPeer()
        {
            // Every call returns a new, unconnected peer; the caller owns it and must dispose it.
            return new IPCPeer();
        }

	}
}
