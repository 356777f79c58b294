namespace Enums
{
	/// <summary>
	/// Sequential command codes, not flags. Each member's comment gives the wait after that
	/// command.
	/// </summary>
	public enum EEPROM_cmd
	{
		NULL = 0,
		READ_EEPROM_4 = 1, // WAIT 10 mS 4-byte
		READ_EEPROM_6 = 2, // WAIT 10 mS 6-byte
		READ_EEPROM_x = 3, // WAIT 10 mS x-byte
		WRITE_EEPROM_4 = 4, // WAIT 46 mS 4-byte
		WRITE_EEPROM_6 = 5, // WAIT 62 mS 6-byte
		WRITE_EEPROM_6_CRC = 6, // WAIT 62 mS 4-byte
		WRITE_EEPROM_X_CRC = 7, // WAIT 62 mS x-byte
	}
}
