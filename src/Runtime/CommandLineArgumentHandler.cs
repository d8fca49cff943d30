/*
 * Turns a command-line argument array into one call on an injected runtime proxy and returns that
 * call's result as the exit code. The usage text is both the help screen and the docopt grammar.
 * Execute parses against it, tests the command flags in turn, and hands the proxy status and any
 * out value to Report. The first Execute call disposes the proxy, so each instance serves a single
 * run.
 */
using System;
using System.Collections.Generic;
using DocoptNet;
using LocalizationResources;

namespace Runtime
{
	internal class CommandLineArgumentHandler
	{
		private IRuntimeProxy runtimeProxy;

		public CommandLineArgumentHandler(IRuntimeProxy runtimeProxy)
		{
			this.runtimeProxy = runtimeProxy;
		}

		/// <summary>
		/// Each Usage line is a separate alternative, so exactly one command flag is set per parse.
		/// The Options lines tell docopt which options take a value. Every option name here is also
		/// a dictionary key read in Execute, so a rename must be made in both places.
		/// </summary>
		private readonly string usage = String.Concat(
			String.Format("{0} Runtime command line interface.", AppResources.ProductDisplayName), Environment.NewLine,
			"Usage:", Environment.NewLine,
			String.Format("   {0} --connect", AppResources.RuntimeCliFileName), Environment.NewLine,
			String.Format("   {0} --disconnect", AppResources.RuntimeCliFileName), Environment.NewLine,
			String.Format("   {0} --getAnonymousID", AppResources.RuntimeCliFileName), Environment.NewLine,
			String.Format("   {0} --remoteAccessServiceConnected", AppResources.RuntimeCliFileName), Environment.NewLine,
			String.Format("   {0} --remoteAccessSessionCount", AppResources.RuntimeCliFileName), Environment.NewLine,
			String.Format("   {0} --exportConnectionLog --fromDate <fromDate> --toDate <toDate> --outputDirectory <outputDirectory>", AppResources.RuntimeCliFileName), Environment.NewLine,
			String.Format("   {0} --canRequestAssistance", AppResources.RuntimeCliFileName), Environment.NewLine,
			String.Format("   {0} --getRequestAssistanceStatus", AppResources.RuntimeCliFileName), Environment.NewLine,
			String.Format("   {0} --requestAssistance [(--name <name> --contact <contact> --description <description>)]", AppResources.RuntimeCliFileName), Environment.NewLine,
			String.Format("   {0} --closeAssistance", AppResources.RuntimeCliFileName), Environment.NewLine,
			String.Format("   {0} (-h | --help)", AppResources.RuntimeCliFileName), Environment.NewLine,
			String.Format("   {0} (-v | --version)", AppResources.RuntimeCliFileName), Environment.NewLine,
			Environment.NewLine,
			"Options:", Environment.NewLine,
			"   --connect                           Connect the Runtime to the servers.", Environment.NewLine,
			"   --disconnect                        Disconnect the Runtime to the servers.", Environment.NewLine,
			"   --getAnonymousID                    Show the value of the ID,Password required to register an anonymous device to a Domain.", Environment.NewLine,
			"   --remoteAccessServiceConnected      Indicate the Runtime connection status.", Environment.NewLine,
			"   --remoteAccessSessionCount          Indicate the number of Control Center supervisors connected to the Runtime.", Environment.NewLine,
			"   --exportConnectionLog               Export the logs of the operations of the remote device for every connection in the specified range.", Environment.NewLine,
			"   --fromDate <fromDate>               The starting date of the range.", Environment.NewLine,
			"   --toDate <toDate>                   The ending date of the range.", Environment.NewLine,
			"   --outputDirectory <outputDirectory> The directory in which the connection logs will be exported.", Environment.NewLine,
			"   --canRequestAssistance              Check if a request for assistance can be opened.", Environment.NewLine,
			"   --getRequestAssistanceStatus        Get the current request for assistance status (i.e. opened or not).", Environment.NewLine,
			"   --requestAssistance                 Open a request for assistance.", Environment.NewLine,
			"   --name <name>                       The user name.", Environment.NewLine,
			"   --contact <contact>                 The user contact information.", Environment.NewLine,
			"   --description <description>         The description of the request for assistance.", Environment.NewLine,
			"   --closeAssistance                   Close a request for assistance.", Environment.NewLine,
			"   -h --help                           Show this screen.", Environment.NewLine,
			"   -v --version                        Show version.", Environment.NewLine,
			Environment.NewLine
		);

		/// <summary>
		/// Parses the arguments against the usage text and makes the matching proxy call. The out
		/// value is printed on Success, and the result's value is the exit code. The proxy is
		/// disposed when the call is done.
		/// </summary>
		public int Execute(string[] args)
		{
			using (runtimeProxy)
			{
				IDictionary<string, ValueObject> arguments;
				try
				{
					// With help: true and a version string, docopt answers -h and -v itself. With
					// exit: false it throws instead of ending the process, and the catches below
					// turn that into printed text and an exit code.
					arguments = new Docopt().Apply(usage, args, help: true, version: RuntimeCommon.Version, exit: false);
				}
				catch (DocoptExitException e)
				{
					Console.WriteLine(e.Message);
					// Help and version output arrive as this exception's message, so printing it
					// counts as success.
					return 0;
				}
				catch (DocoptInputErrorException e)
				{
					Console.WriteLine(e.Message);
					// Arguments matching no usage pattern print the parser's message and give exit
					// code 1.
					return 1;
				}

				if (arguments["--connect"].IsTrue)
				{
					runtimeProxy.Connect();
					return 0;
				}
				if (arguments["--disconnect"].IsTrue)
				{
					runtimeProxy.Disconnect();
					return 0;
				}
				// Shared out target for the four numeric queries; each branch sets it before
				// Report reads it.
				int value;
				if (arguments["--getAnonymousID"].IsTrue)
				{
					string anonymousID;
					return Report(runtimeProxy.GetAnonymousID(out anonymousID), anonymousID);
				}
				if (arguments["--remoteAccessServiceConnected"].IsTrue)
					return Report(runtimeProxy.IsConnectedToAccessServer(out value), value);
				if (arguments["--remoteAccessSessionCount"].IsTrue)
					return Report(runtimeProxy.GetRemoteAccessSessionCount(out value), value);
				// All three values are required by this pattern, and they reach the proxy in the
				// order fromDate, toDate, outputDirectory. A null value means only the exit code
				// comes back.
				if (arguments["--exportConnectionLog"].IsTrue)
					return Report(runtimeProxy.ExportConnectionLog(new[] { arguments["--fromDate"].ToString(), arguments["--toDate"].ToString(), arguments["--outputDirectory"].ToString() }), null);
				if (arguments["--canRequestAssistance"].IsTrue)
					return Report(runtimeProxy.CanRequestAssistance(out value), value);
				if (arguments["--getRequestAssistanceStatus"].IsTrue)
					return Report(runtimeProxy.GetRequestAssistanceStatus(out value), value);
				if (arguments["--requestAssistance"].IsTrue)
				{
					// The optional group is all-or-nothing, so a null --name means none of the
					// three was given and an empty array is sent.
					string[] info = arguments["--name"].Value == null ? new string[0]
						: new[] { arguments["--name"].ToString(), arguments["--contact"].ToString(), arguments["--description"].ToString() };
					return Report(runtimeProxy.RequestAssistance(info), null);
				}
				// Reached only for --closeAssistance, because every other alternative has returned
				// above or ended in a docopt exception.
				return Report(runtimeProxy.CloseAssistance(), null);
			}
		}

		/// <summary>
		/// Prints the value, if there is one, when the result is Success (0); the result's value
		/// is the exit code.
		/// </summary>
		private static int Report(Enum result, object value)
		{
			// The enum goes through its underlying value, so a result of 3 gives exit code 3. A
			// negative underlying value makes ToUInt32 throw OverflowException.
			int code = (int)Convert.ToUInt32(result);
			// Boxed numeric out values are never null, so numeric queries always print on success.
			if (code == 0 && value != null)
				Console.WriteLine(value);
			return code;
		}

		/// <summary>
		/// Returns a new array without the elements up to index.
		/// </summary>
		public static string[] SubArray(string[] data, int index)
		{
			// Data of length 5 with index 2 yields data[2] through data[4], so the element at
			// index is kept. An index equal to the length gives an empty array, and a larger one
			// makes the size negative and throws OverflowException.
			string[] result = new string[data.Length - index];

			Array.Copy(data, index, result, 0, data.Length - index);

			return result;
		}
	}
}
