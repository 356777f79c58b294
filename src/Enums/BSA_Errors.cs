namespace Enums
{
	/// <summary>
	/// Bit flags, one per subline state. SUBLINE4 and the 1t group reach bit 20, so a mask holding
	/// all of them must be wider than 16 bits.
	/// </summary>
	public enum BSA_Errors
	{
		COMPARATOR = 0x01, //!< Неисправность компаратора
		SUBLINE1_NORMA = 0x02, //!< Норма, шлейф 1
		SUBLINE1_ALARM = 0x04, //!< Пожар, шлейф 1
		SUBLINE1_SHORT = 0x08, //!< Короткое замыкание, шлейф 1
		SUBLINE1_BREAK = 0x10, //!< Обрыв, шлейф 1
		SUBLINE2_NORMA = 0x20, //!< Норма, шлейф 2
		SUBLINE2_ALARM = 0x40, //!< Пожар, пшлейф 2
		SUBLINE2_SHORT = 0x80, //!< Короткое замыкание, шлейф 2
		SUBLINE2_BREAK = 0x100, //!< Обрыв, шлейф 2
		SUBLINE3_NORMA = 0x200, //!< Норма, шлейф 3
		SUBLINE3_ALARM = 0x400, //!< Пожар, пшлейф 3
		SUBLINE3_SHORT = 0x800, //!< Короткое замыкание, шлейф 3
		SUBLINE3_BREAK = 0x1000, //!< Обрыв, шлейф 3
		SUBLINE4_NORMA = 0x2000, //!< Норма, шлейф 4
		SUBLINE4_ALARM = 0x4000, //!< Пожар, пшлейф 4
		SUBLINE4_SHORT = 0x8000, //!< Короткое замыкание, шлейф 4
		SUBLINE4_BREAK = 0x10000, //!< Обрыв, шлейф 4
		SUBLINE_NORMA = 0x20000, //!< Норма, исп. 1t
		SUBLINE_ALARM = 0x40000, //!< Пожар, исп 1t
		SUBLINE_SHORT = 0x80000, //!< Короткое замыкание, исп 1t
		SUBLINE_BREAK = 0x100000, //!< Обрыв, исп 1T
	}
}
