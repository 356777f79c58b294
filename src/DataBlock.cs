/*
 * Pairs a start address with a growable list of data bytes.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace IXBENEX.Droid
{
	[StructLayout(LayoutKind.Sequential)]
	internal struct DataBlock
	{
		public uint startAddress;
		public List<byte> data;
	}
}
