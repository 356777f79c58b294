namespace Enums
{
	/// <summary>
	/// The only flag is bit 0x01. Any other set bit has no name here.
	/// </summary>
	public enum IPTMA_Errors
	{
		IN_FIRE = 0x01, //!< Дефект - пожар
	}
}
