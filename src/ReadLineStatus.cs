/*
 * Four read outcomes, coded 0 through 3 in declaration order.
 */
namespace IXBENEX.Droid
{
	internal enum ReadLineStatus
	{
		AddressFound = 0,
		NormalRead = 1,
		QuitSign = 2,
		QuitError = 3
	}
}
