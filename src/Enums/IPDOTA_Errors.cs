namespace Enums
{
	/// <summary>
	/// Bit flags, so several faults can be reported in one value.
	/// </summary>
	public enum IPDOTA_Errors
	{
		SMOKE_IN_CAM = 0x0001, //!< Задымленность
		INFECTED_CAM = 0x0002, //!< Загрязнена
		SENSOR_ERROR = 0x0004, //!< Неисправен датчик
		SENSOR_ALARM = 0x0008, //!< Пожар
		LED_ERROR = 0x0010, //!< Неисправен ИД
	}
}
