namespace IXBENEX.Droid
{
	/// <summary>
	/// Маски ошибок БКА
	/// </summary>
	public enum Device
	{
		/// <summary>
		/// Bit 8 alone, so test it by bitwise AND with the status.
		/// </summary>
		SUBLINE_1_2 = 0x100, //!< Маска: обрыв между подшлейфами 1 и 2
	}
}
