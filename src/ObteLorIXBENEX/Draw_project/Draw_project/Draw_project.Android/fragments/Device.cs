namespace IXBENEX.Droid
{
	/// <summary>
	/// Номера битов ошибок БКА
	/// </summary>
	public enum Device
	{
		SUBLINE_1_2 = 8, //!< Обрыв между подшлейфами 1 и 2
	}
}
