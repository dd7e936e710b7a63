/*
 * Converts a report-number byte to CyraNiaPacketTypes and returns the packet length for that type.
 * The large, extended and V2 bulk types share the 1023-byte length, the standard reports share
 * 127, and the request, command and signal packets get short fixed lengths.
 */
using System;

namespace TORLANOR.CyraNia.Packets
{
	public static class CyraNiaPacketInformation
	{
		public static int GetPacketLength(byte reportNumber)
		{
			CyraNiaPacketTypes packetType = (CyraNiaPacketTypes)Enum.ToObject(typeof(CyraNiaPacketTypes), reportNumber);
			switch (packetType)
			{
				// Any report number that matches none of the listed cases falls through to the
				// 1023-byte length, including a byte with no defined enum member.
				default:
				case CyraNiaPacketTypes.ExtendedUserItemReport:
				case CyraNiaPacketTypes.ExtendedItemPacket:
				case CyraNiaPacketTypes.ExtendedSavedItemReport:
				case CyraNiaPacketTypes.ImageInformationReport:
				case CyraNiaPacketTypes.LargeConfigurationPacket:
				case CyraNiaPacketTypes.LargeItemPacket:
				case CyraNiaPacketTypes.LargeSavedItemPacket:
				case CyraNiaPacketTypes.RemedialsPacket:
				case CyraNiaPacketTypes.V2SavedReadingsPacket:
				case CyraNiaPacketTypes.V2Checklist:
				case CyraNiaPacketTypes.V2AdditionalItems:
					return 1023;
				case CyraNiaPacketTypes.ConfigurationDeviceReport:
				case CyraNiaPacketTypes.UserItemReport:
				case CyraNiaPacketTypes.ItemPacket:
				case CyraNiaPacketTypes.SavedItemReport:
				case CyraNiaPacketTypes.HeaderInformationReport:
				case CyraNiaPacketTypes.V2InstrumentCore:
					return 127;
				case CyraNiaPacketTypes.OriginalRequestInformation:
					return 5;
				case CyraNiaPacketTypes.V2RequestInformation:
				case CyraNiaPacketTypes.SetSerialNumberReport:
					return 9;
				case CyraNiaPacketTypes.SignalPCCommunicating:
				case CyraNiaPacketTypes.V2SetNumberChecklists:
					return 1;
				case CyraNiaPacketTypes.ClearSavedReadings:
					return 3;
			}			
		}
	}
}
