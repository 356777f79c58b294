namespace Enums
{
	/// <summary>
	/// Sequential codes. VectorDrawables maps st_Unknow and st_UnConnect to the no-device icon.
	/// </summary>
	public enum StateDevice
	{
		st_Unknow = 0, // неизвестное устройство/устройств нет
		st_UnConnect = 1, // не отвечает
		st_Normal = 2, // норма
		st_Err = 3, // ошибка
		st_Alarm = 4, // пожар
	}
}
