namespace Enums
{
	/// <summary>
	/// Bit flags written as shifts over bits 0-5: alarms in bits 0-2, defects in bits 3-5.
	/// </summary>
	public enum IPTMDA_Errors
	{
		S_ALARM = (1 << 0), //!< Спикер - Пожар
		R_ALARM = (1 << 1), //!< Реле - Пожар
		SMOKE_ALARM = (1 << 2), //!< Оптика - Пожар
		SMOKE_ERROR = (1 << 3), //!< Оптика - Дефект
		S_ERROR = (1 << 4), //!< Спикер - Дефект
		R_ERROR = (1 << 5), //!< Реле - Дефект
	}
}
