/*
 * Names the conversion kinds by explicit integer codes, grouped in decades with unused gaps
 * between them; the groups after NULL begin at 20, 30 and 40.
 */
namespace Enums
{
	public enum Convert_Type
	{
		NULL = 0,
		VOLT = 1,
		VOLTx3 = 2,
		AMPER = 3,
		US = 4,
		PROCENT = 5,
		PROCENT_NORMAL = 6,
		CELCIY = 7,
		RANGE_0_27 = 10,
		RANGE_0_27_3V = 11,
		VOLT_NORAW = 12,
		// ---------------------------
		IPDOTA_TIME = 20,
		// ---------------------------
		BKA_TIME = 30,
		BKA_PW = 31,
		BKA_ST = 32,
		// ---------------------------
		IPTMA_MAP = 40,
		IPTMA_NTC = 41,
		IPTMA_NTC_MAP = 42,
		// ---------------------------
		IPTMDA_CELCIY = 43,
		IPTMDA_LIGHT = 44,
		IPTMDA_SPEED = 45,
		IPTMDA_TIME = 46,
		IPTMDA_WDT = 47,
		IPTMDA_DELAY = 48,
	}
}
