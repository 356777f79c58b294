/*
 * Each button is a distinct bit, so values combine as masks.
 */
namespace Enums
{
	public enum Service_buttons
	{
		ISO = 0x01,
		LED = 0x02,
		RELE = 0x04,
		ADDRESS = 0x08,
		ALERT = 0x10,
		RESET = 0x20,
		LINE3 = 0x40,
	}
}
