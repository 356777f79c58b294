/*
 * Names three LED states with descending codes: ON 3, OFF 2, NC 1.
 */
namespace Enums
{
	public enum STATE_LED
	{
		LED_ON = 3,
		LED_OFF = 2,
		LED_NC = 1,
	}
}
