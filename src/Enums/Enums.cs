using System;

namespace Enums
{
    /// <summary>
    /// Список цветов для отображения в приложении
    /// </summary>
    public class Colors
    {
        public Colors()
        {
        }

        // Индексы цвета зон шкалы (DiagMainColors)
        public const byte GREEN = 0, YELLOW = 1, RED = 2;
        /// <summary>
        /// Strings are "#RRGGBB" or "#AARRGGBB" hex colours. The fields are static but not
        /// readonly, so any code can change them at runtime for the whole application.
        /// </summary>
        public static string   MainTheme = "#466e74";        // Основной цвет темы
        public static string   Background = "#ffffff";       // Цвет Background
        
        
        public static string   MenuSlide = "#576080";        // Цвет левого скользящего меню
        public static string   MenuTop = "#466E74";          // цвет окна результата
        public static string   MenuExtBackground = "#b5c5c7";// Цвет доп окна
        public static string   MenuExtEdittext = "#90a8ab";  // Фон edittetxt в доп окне
        public static string   MenuExtEdittextFocus = "#dae2e3";  // Фон edittetxt в доп окне
        public static string   Button = "#b5c5c7";           // цвет кнопки
        public static string   ButtonBorder = "#90a8ab";     // цвет границы кнопки
        public static string   ButtonMenuExt = "#90a8ab";    // цвет кнопки доп окна меню
        public static string   ButtonMenuExtBorder = "#7d999d"; // Границы кнопки в доп меню

        /// <summary>
        /// Alpha 00 makes this fully transparent whatever the RGB part is.
        /// </summary>
        public static string  Transparent = "#00FFFFFF"; 
        
        public static string White      = "#FFFFFF";
        /// <summary>
        /// The 75, 50 and 25 variants prefix alpha C0, 80 and 40. That is 192, 128 and 64 of 255,
        /// roughly 75, 50 and 25 percent opacity.
        /// </summary>
        public static string White75    = "#C0FFFFFF";
        public static string White50    = "#80FFFFFF";
        public static string White25    = "#40FFFFFF";
        
        public static string Black      = "#000000";
        public static string Black75    = "#C0000000";
        public static string Black50    = "#80000000";
        public static string Black25    = "#40000000";

        public static string Green      = "#548D5F";
        public static string Green75    = "#C0548D5F";
        public static string Green50    = "#80548D5F";
        public static string Green25    = "#40548D5F";

        public static string Red        = "#FF0000";
        public static string Red75      = "#C0FF0000";
        public static string Red50      = "#80FF0000";
        public static string Red25      = "#40FF0000";

        public static string Orange     = "#FFA500";
        public static string Orange75   = "#C0FFA500";
        public static string Orange50   = "#80FFA500";
        public static string Orange25   = "#40FFA500";

        public static string OrangeGreen = "#FFBB00";
        public static string OrangeGreen75 = "#C0FFBB00";
        public static string OrangeGreen50 = "#80FFBB00";
        public static string OrangeGreen25 = "#40FFBB00";

        public static string Yellow     = "#FFD700";
        public static string Yellow75   = "#C0FFD700";
        public static string Yellow50   = "#80FFD700";
        public static string Yellow25   = "#40FFD700";

        public static string Gray       = "#999999";
        public static string Gray75     = "#C0999999";
        public static string Gray50     = "#80999999";
        public static string Gray25     = "#40999999";

        public static string GrayLight  = "#d6d6d6";
        public static string GrayLight75= "#C0d6d6d6";
        public static string GrayLight50= "#80d6d6d6";
        public static string GrayLight25= "#40d6d6d6";
        
        public static string GrayDark   = "#5b5b5b";
        public static string GrayDark75 = "#C05b5b5b";
        public static string GrayDark50 = "#805b5b5b";
        public static string GrayDark25 = "#405b5b5b";
    }

    /// <summary>
    /// Bit indexes count from 0 at the least significant bit. Indexes of 8 or more are ignored
    /// without error.
    /// </summary>
    public class Bit_Operations
    {
          /// <summary>
        /// Функция проставляения значения в бит(ы), 
        /// записываемого в младшие разряды в порядке 
        /// возрастания их значимости и проставление битов без изменений
        /// </summary>
        /// <param name="Data">Байт в который необходимо записать значение</param>
        /// <param name="Val">Записываемое значение</param>
        /// <param name="Num_Bits">Количество битов записываемых значений</param>
        /// <param name="OffSet">Смещение записываемого значения в байте</param>
        /// <returns>Значение удачно записано или нет</returns>
        public static bool SetBitVal_OR(ref byte Data, byte Val, int Num_Bits, int OffSet)
        {
            byte mask_bit = 0;
            byte Val_At_Offset = 0;
            
            // Returns false without touching Data when the field would not fit in the byte, e.g.
            // OffSet 6 with Num_Bits 3. Num_Bits 0 passes and leaves Data unchanged.
            if ((OffSet < 8) && (Num_Bits <= (8 - OffSet)))
            {
                // Создание маски для сброса битов
                for (int i = 0; i < Num_Bits; i++)  SetBit_H(ref mask_bit, Convert.ToByte(i + OffSet));

                // Clearing first makes bits that are 0 in Val end up 0 instead of keeping their
                // old state.
                Data = Convert.ToByte(Data & ~mask_bit);  // Сброс нужных битов
                
                // Val shifted by OffSet must stay below 256, or Convert.ToByte throws
                // OverflowException. Bits of Val beyond Num_Bits are then cut off by the mask.
                Val_At_Offset = Convert.ToByte(Val << OffSet);
                Val_At_Offset = Convert.ToByte(Val_At_Offset & mask_bit);
                
                // Example: Data 0xFF, Val 2, Num_Bits 2, OffSet 4 gives mask 0x30, cleared 0xCF,
                // result 0xEF.
                Data = Convert.ToByte(Data | Val_At_Offset);

                return true;
            }
            return false;
        }

        /// <summary>
        /// Установка значения бита (True/False)
        /// Нужен для получения битов их INT или USHORT из регистров Modbus
        /// </summary>
        /// <param name="Data">Значение подлежащее изменению</param>
        /// <param name="Bit">стравимый бит(0..7)</param>
        /// <param name="State">Значение бита (0|1)</param>
        public static void SetBit(ref byte Data, byte Bit, Boolean State)
        {
            if (State == true) SetBit_H(ref Data, Bit);
            else SetBit_L(ref Data, Bit);
        }

        /// <summary>
        /// Установка бита в 1
        /// </summary>
        /// <param name="Data">Значение подлежащее изменению</param>
        /// <param name="Bit">бит(0..7)</param>
        public static void SetBit_H(ref byte Data, byte Bit)
        {
            if (Bit < 8) Data = (byte)(Data | (1 << Bit));
        }

        /// <summary>
        /// Установка бита в 0
        /// </summary>
        /// <param name="Data">Значение подлежащее изменению</param>
        /// <param name="Bit">бит(0..7)</param>
        public static void SetBit_L(ref byte Data, byte Bit)
        {
            if (Bit < 8) Data = (byte)(Data & ~(1 << Bit));
        }

        /// <summary>
        /// Установка бита в 0/1 в зависимости от состояния 
        /// </summary>
        /// <param name="Data">Значение подлежащее изменению</param>
        /// <param name="Bit">бит(0..7)</param>
        /// <param name="State">Состояние бита: 0/1</param>
        public static void SetBit_State(ref byte Data, byte Bit, bool State)
        {
            if (Bit < 8)
            {
                if (State) SetBit_H(ref Data, Bit);
                else SetBit_L(ref Data, Bit);
            }
        }
    }    

}
