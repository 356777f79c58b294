namespace Enums
{
	public enum TypeLine
	{
		/// <summary>
		/// Zero is the only defined line type, so it is also the default value of the enum.
		/// </summary>
		tl_STADARD = 0, //!< Питание с двух сторон
	}
}
