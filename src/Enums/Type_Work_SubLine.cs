namespace Enums
{
	/// <summary>
	/// Состояние шлейфа сигнализации устройства ИПДОТА
	/// </summary>
	public enum Type_Work_SubLine
	{
		/// <summary>
		/// SubLine_NO is zero, so a default value reads as NO.
		/// </summary>
		SubLine_NO = 0,
		SubLine_NC = 1,
	}
}
