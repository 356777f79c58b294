namespace Enums
{
	public enum ST_ID
	{
		/// <summary>
		/// Same length as the two-byte stID buffer that UNKNOWN allocates.
		/// </summary>
		GetReqData = 2, //!< Размер статуса при поиске
	}
}
