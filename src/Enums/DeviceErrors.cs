namespace Enums
{
	/// <summary>
	/// Bit flags. Bits 0x20 and 0x40 have no member, so a mask can carry bits that no name covers.
	/// </summary>
	public enum DeviceErrors
	{
		ERROR_ISO = 0x0001, //!< Невозможно поместить
		ERROR_ISO_PR = 0x0002, //!< Невозможно поместить приоритетный
		ERROR_EEPROM = 0x0004, //!< Ошибка работы с EEEPROM
		ERROR_EEPROM2 = 0x0008, //!< Ошибка дублирования EEEPROM
		ERROR_ATTENTION = 0x0010, //!< Требуется внимание
		
		ERROR_OTHER = 0x0080, //!< Прочие ошибки
	}
}
