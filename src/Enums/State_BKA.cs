namespace Enums
{
	/// <summary>
	/// Состояние устройства БКА
	/// </summary>
	public enum State_BKA
	{
		/// <summary>
		/// States start at zero, so a default value reads as st_Normal.
		/// </summary>
		st_Normal = 0,
		st_Error = 1, //!< Прочие ошибки
		st_Break_Power = 2,
		st_Run = 3, //!< Активайия/процесс запуска
	}
}
