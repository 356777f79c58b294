/*
 * Two read states: still going, or a data block ready.
 */
namespace IXBENEX.Droid
{
	internal enum ScripterReadStatus
	{
		OnGoing = 0,
		DataBlockReady = 1
	}
}
