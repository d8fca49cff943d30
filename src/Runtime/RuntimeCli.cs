namespace Runtime
{
	/// <summary>
	/// The Runtime command-line tool.
	/// </summary>
	internal static class RuntimeCli
	{
		static int Main(string[] args)
		{
			return new CommandLineArgumentHandler(RuntimeProxyFactory.MakeRuntimeProxy()).Execute(args);
		}
	}
}
