namespace Enums
{
	public enum MBR_Commands
	{
		/// <summary>
		/// An explicit code value, not an ordinal; do not renumber it.
		/// </summary>
		ResetSpec = 0x24, //!< Остановка потока поиска
	}
}
