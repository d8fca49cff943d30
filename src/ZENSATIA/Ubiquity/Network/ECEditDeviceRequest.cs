/*
 * Edits one device, picked by its byte[] DeviceID; each Update flag sits at the index just before
 * the value it goes with.
 */
using System;

namespace ZENSATIA.Ubiquity.Network
{
	[ProtocolStruct]
	internal struct ECEditDeviceRequest
	{
		[StructField(0)]
		public byte[] DeviceID;

		[StructField(1)]
		public string NewName;

		[StructField(2)]
		public bool UpdateDontInheritFirewallPolicies;

		[StructField(3)]
		public bool DontInheritFirewallPolicies;

		[StructField(4)]
		public bool UpdateDefaultFirewallAction;

		/// <summary>
		/// ECFirewallAction counts from zero, so Deny is 0 and a struct built without setting this
		/// field carries Deny.
		/// </summary>
		[StructField(5)]
		public ECFirewallAction DefaultFirewallAction;

		[StructField(6)]
		public bool UpdateRuntimeRequireUserAuthorization;

		[StructField(7)]
		public bool RuntimeRequireUserAuthorization;

		[StructField(8)]
		public bool UpdateCanRequestAssistance;

		[StructField(9)]
		public bool CanRequestAssistance;

		[StructField(10)]
		public DateTime RequestAssistanceExpirationDate;
	}
}
