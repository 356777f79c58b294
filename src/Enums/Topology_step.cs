/*
 * Names topology steps by explicit codes in ranges: position checks 1–14, line change and maps
 * 30–37, matrix and circle checks 41–43, stop 50, line checks 60–65, reset_line 80.
 */
namespace Enums
{
	public enum Topology_step
	{
		init = 0,
		// ---------------------------------
		reset_line = 80,
		check_position = 1,
		check_position_00 = 2,
		check_position_01 = 3,
		check_position_02 = 4,
		/// <summary>
		/// Declared between 02 and 03 but coded 14.
		/// </summary>
		check_position_02a = 14,
		check_position_03 = 5,
		check_position_04 = 6,
		check_position_05 = 7,
		check_position_06 = 8,
		check_position_07 = 9,
		check_position_08 = 10,
		check_position_09 = 11,
		check_position_10 = 12,
		check_position_11 = 13,
		// ---------------------------------
		check_line = 60,
		check_line_1 = 61,
		check_line_2 = 62,
		check_line_3 = 63,
		check_line_4 = 64,
		check_line_5 = 65,
		// --------------------------------
		change_line = 30,
		change_state_iso = 31,
		read_map = 35,
		// --------------------------------
		create_main_map = 36,
		check_main_map = 37,
		make_out_matrix = 41,
		check_iso_pr = 42,
		check_circle = 43,
		// --------------------------------
		stop_process = 50,
	}
}
