namespace Enums
{
	/// <summary>
	/// Sequential codes, not flags. NULL is zero, so a default value means no command.
	/// </summary>
	public enum StID_cmd
	{
		NULL = 0,
		READ_STID_4 = 1, // WAIT 15 mS 4-byte
		READ_STID_x = 2, // WAIT 15 mS x-byte
	}
}
