namespace Enums
{
	/// <summary>
	/// Values run from 0 to 5 without gaps; keep them consecutive.
	/// </summary>
	public enum Diagnostic_index
	{
		TYPE = 0, //!< Название параметра
		VALUE = 1, //!< Значение
		VALUE_SOURCE = 2, //!< Исходное значение
		VALUE_MEAS = 3, //!< Единицы измерения
		NECESSARY = 4, //!< Требуемое значение
		ERROR = 5, //!< Признак ошибки
	}
}
