/*
 * Names six border slots by index; COUNT equals how many precede it.
 */
namespace Enums
{
	public enum DiagMainBorders
	{
		MIN = 0,
		MAX = 1,
		NORM = 2,
		ALARM = 3,
		MID1 = 4,
		MID2 = 5,
		COUNT = 6,
	}
}
