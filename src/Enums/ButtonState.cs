namespace Enums
{
	/// <summary>
	/// Values are single bits (1, 2, 4), not consecutive numbers, and zero has no member.
	/// </summary>
	public enum ButtonState
	{
		ON = 1, //!< Выставить ON
		OFF = 2, //!< Выставить OFF
		WAIT = 4, //!< Активный
	}
}
