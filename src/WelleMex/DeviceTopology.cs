/*
 * Groups per-device topology working values in a sequential-layout struct; device and device_tmp
 * are typed object, so users must cast them back.
 */
using System.Runtime.InteropServices;

namespace WelleMex
{
	/// <summary>
	/// Структура темп. устройства
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct DeviceTopologyINFO
	{
		public object device;
		public object device_tmp;
		public bool pos_cos;
		public bool doubled;
		public bool in_circle;
		public bool line_a;
		public bool line_b;
		public int pos_a;
		public int pos_b;
		public int cnt_after;
		public int x;
		public int y;
		public int lvl_line;
		public int adr_prev;
	}
}
