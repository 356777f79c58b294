namespace Enums
{
	/// <summary>
	/// Sequential codes, not flags. Err_No is zero, so a default value reads as no error.
	/// </summary>
	public enum Err_port
	{
		Err_No = 0, //!< Нет ошибок
		Err_Gen = 1, //!< Общая ошибка
		Err_Open = 2, //!< Ошибка открытия порта
		Err_CRC = 3, //!< Ошибка контрольной суммы
		Err_Status = 4, //!< Ошибка статуса 
		Err_Adr_Out_Range = 5, //!< За пределами диапазона
		Err_Null_Ptr = 6, //!< Нулевой указатель
		Err_Write_Port = 7, //!< Ошибка записи в порт
		Err_Read_Port = 8, //!< Ошибка чтения в порт
		Err_Mutex_Time_Out = 9, //!< Тайм аут&
		Err_Start_Thread = 10, //!< Ошибка запуска фонового чтения!
		Err_Data = 11, //!< Ошибка данных
	}
}
