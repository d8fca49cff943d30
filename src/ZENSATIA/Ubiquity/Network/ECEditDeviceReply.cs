/*
 * Reply to a device edit: it repeats the fields of ECEditDeviceRequest, each Update flag beside
 * its value, and adds an int Result.
 */
using System;

namespace ZENSATIA.Ubiquity.Network
{
	[ProtocolStruct]
	internal struct ECEditDeviceReply
	{
		[StructField(0)]
		public byte[] DeviceID;

		/// <summary>
		/// Result sits at index 1, so each later field's index is one above its twin in the
		/// request; NewName is 1 there and 2 here.
		/// </summary>
		[StructField(1)]
		public int Result;

		[StructField(2)]
		public string NewName;

		[StructField(3)]
		public bool UpdateDontInheritFirewallPolicies;

		[StructField(4)]
		public bool DontInheritFirewallPolicies;

		[StructField(5)]
		public bool UpdateDefaultFirewallAction;

		[StructField(6)]
		public ECFirewallAction DefaultFirewallAction;

		[StructField(7)]
		public bool UpdateRuntimeRequireUserAuthorization;

		[StructField(8)]
		public bool RuntimeRequireUserAuthorization;

		[StructField(9)]
		public bool UpdateCanRequestAssistance;

		[StructField(10)]
		public bool CanRequestAssistance;

		[StructField(11)]
		public DateTime RequestAssistanceExpirationDate;
	}
}
