namespace Enums
{
	/// <summary>
	/// Bit flags, so several can be set together. BPKPA_OPENED and BPKPA_TEST lie above 16 bits, so
	/// a mask holding them needs at least an int.
	/// </summary>
	public enum BPKPA_Errors
	{
		SUBLINE1_PWRERROR = 0x0001, //!< Неверный уровень аналога
		SUBLINE1_NORMA = 0x0002, //!< Норма
		SUBLINE1_ALARM = 0x0004, //!< Пожар
		SUBLINE1_SHORT = 0x0008, //!< Короткое замыкание
		SUBLINE1_BREAK = 0x0010, //!< Обрыв
		SUBLINE2_PWRERROR = 0x0020, //!< Неверный уровень аналога
		SUBLINE2_NORMA = 0x0040, //!< Норма
		SUBLINE2_ALARM = 0x0080, //!< Пожар
		SUBLINE2_SHORT = 0x0100, //!< Короткое замыкание
		SUBLINE2_BREAK = 0x0200, //!< Обрыв
		BPKPA_RUN = 0x0400, //!< Пиковый потребляемый ток (внутренний)
		BPKPA_SHORT = 0x0800, //!< КЗ
		BPKPA_BREAK = 0x1000, //!< Обрыв
		BPKPA_NORMA = 0x2000, //!< Норма
		BPKPA_OVERPOWER = 0x4000, //!< Перегрузка по току
		BPKPA_KZ = 0x8000, //!< КЗ корпуса
		BPKPA_OPENED = 0x10000, //!< Не включен, но замкнут
		BPKPA_TEST = 0x20000, //!< Режим тестирования
	}
}
