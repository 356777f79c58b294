namespace Enums
{
	/// <summary>
	/// Values match the high nibble of ID1 decoded in Device.ID_2_TypeDevice. 0xA and 0xB are
	/// unassigned.
	/// </summary>
	public enum ID_Devices
	{
		ND_OTHER_ID = 0x0, //!< Неизвестный
		ND_IPDOTA_ID = 0x1, //!< Дымовой
		ND_IPTMA_ID = 0x2, //!< Тепловой
		ND_IPTMDA_ID = 0x3, //!< Тепловой дифференциальный
		ND_IPRA_NO_ID = 0x4, //!< Ручной, нормально открытый
		ND_IPRA_NC_ID = 0x5, //!< Ручной, нормально закрытый
		ND_BSA_ID = 0x6,
		ND_BSK_ID = 0x7,
		ND_IPPA_ID = 0x8, //!< Пламени
		ND_BKA_ID = 0x9,
		ND_BPKPA_ID = 0xC,
		ND_IPGTA_ID = 0xD, //!< Газовый
	}
}
