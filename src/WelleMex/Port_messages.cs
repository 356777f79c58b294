namespace WelleMex
{
	/// <summary>
	/// Сообщения порта в окно (what); не пересекаются с 1, 2, 15, 16, 17, 80, 81
	/// </summary>
	public enum Serv_msgs
	{
		/// <summary>
		/// Members count up from 100, so msg_Type_4_Search is 119. Inserting a member shifts every
		/// later code. The block must stay clear of the values listed in the summary.
		/// </summary>
		msg_Connect = 100,
		msg_Diagnostic,
		msg_ID_4_Search,
		msg_ID_4_Testing,
		msg_Mess,
		msg_Req_4_Search,
		msg_Req_4_Testing,
		msg_Search_Error,
		msg_Set_Alarm,
		msg_Set_AlarmHW_SW,
		msg_Set_Error,
		msg_Set_ResetStatus,
		msg_Set_Search,
		msg_Set_UnConnect,
		msg_Setup_4_Search,
		msg_Setup_4_Testing,
		msg_State_4_Search,
		msg_Stop_Search,
		msg_Stop_Testing,
		msg_Type_4_Search,
	}

	/// <summary>
	/// Сообщения адресации
	/// </summary>
	public enum REQ_TYPE
	{
		REQ_SEARCH_PRG = 200, //!< Прогресс
		REQ_SEARCH_END, //!< Завершено
		REQ_SEARCH_MSG, //!< Сообщение
		REQ_SEARCH_WAIT, //!< Ожидание устройства
	}

	public enum Answerdata
	{
		errNoMessage = 0,
	}

	/// <summary>
	/// Смещения значений в ответе измерения линии (0x70)
	/// </summary>
	public enum ARU_R_IND
	{
		/// <summary>
		/// Offsets advance by 2, leaving two bytes per value.
		/// </summary>
		RInd_A1 = 0,
		RInd_IA1 = 2,
		RInd_A2 = 4,
		RInd_IA2 = 6,
	}

	/// <summary>
	/// Сообщения окна обслуживания
	/// </summary>
	public enum Service_event
	{
		Service_State = 300,
		Error,
	}

	/// <summary>
	/// Флаги обновления окна обслуживания (arg2 Service_State)
	/// </summary>
	public enum Event_Data
	{
		/// <summary>
		/// Bit flags that are meant to be ORed together, so Event_EEPROM | Event_LPS_State is 5. A
		/// new flag takes the next free bit, 1 &lt;&lt; 7.
		/// </summary>
		Event_EEPROM = 1 << 0, //!< Перечитать EEPROM
		Event_ID_Devices = 1 << 1, //!< Перечитать StID
		Event_LPS_State = 1 << 2,
		Event_Write_EEPROM = 1 << 3,
		Event_BaseID_Devices = 1 << 4,
		Event_Wait = 1 << 5, //!< Новый адрес - перезапуск окна
		Event_LRC = 1 << 6,
	}

	public class Handles
	{
		public enum TYPE_Message
		{
			HandleInfo = 400,
			HandleBSL,
		}
	}
}
