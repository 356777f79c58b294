namespace Enums
{
	/// <summary>
	/// Sequential codes. 0 and 1 mean no device and no reply, and real device types start at 2.
	/// </summary>
	public enum TypeDevice
	{
		td_Unknow = 0, // неизвестное устройство/устройств нет
		td_UnConnect = 1, // не отвечает
		td_IPDOTA = 2, // ДОТА
		td_IPTMA = 3, // ТМА
		td_IPTMDA = 4, // ТМДА
		td_IPPA = 5, // ППА
		td_IPRA_NC = 6, // РА(NC)
		td_IPRA_NO = 7, // РА(NO)
		td_BPKPA = 8, // ППКПА
		td_BKA = 9, // БКА
		td_BSA = 10, // Базовый
		td_BSA_V = 11,
		td_BSK = 12, // Базовый 8-канальный
		td_IPGTA = 13, // ИПГТА
	}
}
