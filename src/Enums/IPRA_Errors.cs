namespace Enums
{
	/// <summary>
	/// The only flag is bit 0x0001. Any other set bit has no name here.
	/// </summary>
	public enum IPRA_Errors
	{
		COMPARATOR = 0x0001, //! Неисправность компаратора
	}
}
