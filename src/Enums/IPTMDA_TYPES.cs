namespace Enums
{
	/// <summary>
	/// One bit per type. NONE is 0x01, not zero, so a zero value matches no member.
	/// </summary>
	public enum IPTMDA_TYPES
	{
		NONE = 0x01,
		A2S = 0x02,  // A2S
		A2R = 0x04,  // A2R
		BS = 0x08,  // BS
		BR = 0x10,  // BR
		B = 0x20,  // B
		B01 = 0x40,  // B01
	}
}
