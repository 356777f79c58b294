namespace Enums
{
	/// <summary>
	/// Состояние шлейфа сигнализации устройства БКА ( Шлейфы 1 и 2)
	/// </summary>
	public enum State_SubLine
	{
		/// <summary>
		/// States start at zero, so a default value reads as st_Normal.
		/// </summary>
		st_Normal = 0,
		st_Break = 1,
		st_Short = 2,
		st_Alarm = 3, //!< "Пожар"
	}
}
