/*
 * Holds a single error flag, ERROR, with bit value 0x0001.
 */
namespace Enums
{
	public enum IPPA_Errors
	{
		ERROR = 0x0001,
	}
}
