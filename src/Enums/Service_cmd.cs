namespace Enums
{
	/// <summary>
	/// Bit flags, so several commands can be pending in one value. Re_Init and Reset are separate
	/// bits.
	/// </summary>
	public enum Service_cmd
	{
		Update_EEPROM_Data = 0x01, //!< Обновление выбранных данных
		Update_ID_Data = 0x02, //!< Обновление выбранных данных
		Update_Line_Info = 0x04, //!< Обновление выбранных данных
		Write_EEPROM_Data = 0x08, //!< Запись EEPROM c повтором
		Write_Address = 0x10, //!< Запись (запрос) с повтором
		Update_Address = 0x20, //!< Новый адрес
		Update_R = 0x40,
		Re_Init = 0x80, //!< Перезапуск
		Update_Base_StID = 0x100,
		Reset = 0x200, //!< Перезапуск
	}
}
