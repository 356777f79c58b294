#pragma warning disable 1591

namespace TallaTix
{
    /// <summary>
    /// Команда чтения EEPROM длиной до 4 байт
    /// </summary>
    public struct Re_Get_EEPROM
    {
        /// <summary>
        /// Байт команды
        /// </summary>
        public byte CMD;
        /// <summary>
        /// Адрес устройства
        /// </summary>
        public byte Adr;
        /// <summary>
        /// Данные
        /// </summary>
        public byte[] B;
        /// <summary>
        /// Байт статуса
        /// </summary>
        public byte Status;
        /// <summary>
        /// КС
        /// </summary>
        public ushort CRC;
        /// <summary>
        /// Концструктор
        /// </summary>
        /// <param name="tmp"></param>
        public Re_Get_EEPROM(int tmp)
        {
            // Use this constructor rather than new Re_Get_EEPROM(), because only it allocates B.
            // With a null B the byte[] conversion and Check_CRC throw NullReferenceException.
            // Copies of the struct share the same B array.
            CMD = 0;
            Adr = 0;
            B = new byte[4];
            Status = 0;
            CRC = 0;
        }
        /// <summary>
        /// Преобразование структуры в массив байтов
        /// </summary>
        /// <param name="c"> Структура Re_Get_EEPROM </param>
        public static explicit operator byte[](Re_Get_EEPROM c)
        {
            // Fixed 9-byte layout: command, address, four data bytes, status, then the CRC low
            // byte first. Every frame in this file ends with its CRC in that order.
            byte[] t = new byte[] {c.CMD, c.Adr, c.B[0], c.B[1], c.B[2], c.B[3],
                                    c.Status, (byte)(c.CRC & 0xFF), (byte)((c.CRC >> 8) & 0xFF)};
            return t;
        }
        /// <summary>
        /// Преобразование массива байтов в структуру
        /// </summary>
        /// <param name="Arr">Цифровой массив</param>
        /// <returns>Структура Re_Get_EEPROM</returns>
        public static explicit operator Re_Get_EEPROM(byte[] Arr)
        {
            Re_Get_EEPROM t = new Re_Get_EEPROM(0);
            // Needs at least 9 bytes. A shorter array throws IndexOutOfRangeException, and extra
            // bytes are ignored. The CRC is only stored here; Check_CRC tests it.
            t.CMD = Arr[0];
            t.Adr = Arr[1];
            t.B[0] = Arr[2];
            t.B[1] = Arr[3];
            t.B[2] = Arr[4];
            t.B[3] = Arr[5];
            t.Status = Arr[6];
            t.CRC = Arr[7];
            t.CRC |= (ushort)(Arr[8] << 8);

            return t;
        }
        /// <summary>
        /// Возвращает длину структуры
        /// </summary>
        public int SizeOf()
        {
            // Five framing bytes (command, address, status, two CRC) plus the data. For four data
            // bytes that is 9, the serialized length.
            return 5 + B.Length;
        }
        /// <summary>
        /// Проверка контрольной суммы
        /// </summary>
        /// <returns></returns>
        public bool Check_CRC()
        {
            // The frame is rebuilt from the fields, so the check sees the received bytes only
            // while the fields are unchanged since parsing.
            return global::CRC.CRC16.Check_CRC16((byte[])this, CRC);
        }
    }
    /// <summary>
    /// позволяет контроллеру считать 4 байта (32 бита) информации, 
    /// хранящейся в EEPROM датчика
    /// </summary>
    public struct Get_Full_EEPROM
    {
        /// <summary>
        /// Байт команды
        /// </summary>
        private byte CMD;
        /// <summary>
        /// Адреса чтения EEPROM
        /// </summary>
        public byte Adr;
        /// <summary>
        /// КС
        /// </summary>
        public ushort CRC;
        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="_Adr">Адрес устройства</param>
        public Get_Full_EEPROM(byte _Adr)
        {
            CMD = 0x44;
            Adr = _Adr;
            // CRC is zeroed first so the array handed to Crc16 holds two zero bytes in the CRC
            // slot. The sent CRC is therefore computed from the frame with those bytes zero. Every
            // request constructor below follows the same order.
            CRC = 0;
            CRC = global::CRC.CRC16.Crc16((byte[])this);
        }
        /// <summary>
        /// Преобразование в массив байтов
        /// </summary>
        public static explicit operator byte[](Get_Full_EEPROM c)
        {
            // 4-byte request: command, address, CRC.
            byte[] t = new byte[] {c.CMD, c.Adr, (byte)(c.CRC & 0xFF), (byte)((c.CRC >> 8) & 0xFF)};
            return t;
        }
    }
    /// <summary>
    /// Ответ чтения EEPROM
    /// </summary>
    public struct Re_Get_Full_EEPROM
    {
        /// <summary>
        /// Байт команды
        /// </summary>
        public byte CMD;
        /// <summary>
        /// Адрес устройства
        /// </summary>
        public byte Adr;
        /// <summary>
        /// Данные
        /// </summary>
        public byte[] B;
        /// <summary>
        /// Байт статуса
        /// </summary>
        public byte Status;
        /// <summary>
        /// КС
        /// </summary>
        public ushort CRC;
        /// <summary>
        /// Концструктор
        /// </summary>
        /// <param name="tmp"></param>
        public Re_Get_Full_EEPROM(int tmp)
        {
            CMD = 0;
            Adr = 0;
            // Six data bytes here, not four, so the reply frame is 11 bytes. Use this constructor
            // so that B is allocated.
            B = new byte[6];
            Status = 0;
            CRC = 0;
        }
        /// <summary>
        /// Преобразование структуры в массив байтов
        /// </summary>
        /// <param name="c"> Структура Re_Get_Full_EEPROM </param>
        public static explicit operator byte[](Re_Get_Full_EEPROM c)
        {
            byte[] t = new byte[] {c.CMD, c.Adr, c.B[0], c.B[1], c.B[2], c.B[3],
                                c.B[4], c.B[5],
                                c.Status, (byte)(c.CRC & 0xFF), (byte)((c.CRC >> 8) & 0xFF)};
            return t;
        }
        /// <summary>
        /// Преобразование массива байтов в структуру
        /// </summary>
        /// <param name="Arr">Цифровой массив</param>
        /// <returns>Структура Re_Get_Full_EEPROM</returns>
        public static explicit operator Re_Get_Full_EEPROM(byte[] Arr)
        {
            Re_Get_Full_EEPROM t = new Re_Get_Full_EEPROM(0);
            // Needs at least 11 bytes. Shorter arrays throw, and extra bytes are ignored.
            t.CMD = Arr[0];
            t.Adr = Arr[1];
            t.B[0] = Arr[2];
            t.B[1] = Arr[3];
            t.B[2] = Arr[4];
            t.B[3] = Arr[5];
            t.B[4] = Arr[6];
            t.B[5] = Arr[7];
            t.Status = Arr[8];
            t.CRC = Arr[9];
            t.CRC |= (ushort)(Arr[10] << 8);

            return t;
        }
        /// <summary>
        /// Возвращает длину структуры
        /// </summary>
        public int SizeOf()
        {
            // 5 + 6 = 11, the serialized length.
            return 5 + B.Length;
        }
        /// <summary>
        /// Проверка контрольной суммы
        /// </summary>
        /// <returns></returns>
        public bool Check_CRC()
        {
            return global::CRC.CRC16.Check_CRC16((byte[])this, CRC);
        }
    }

    /// <summary>
    /// Команда чтения EEPROM переменной длины
    /// </summary>
    public struct Get_EEPROM_Var
    {
        /// <summary>
        /// Байт команды
        /// </summary>
        private byte CMD;
        /// <summary>
        /// Адрес устройства
        /// </summary>
        public byte Adr;
        /// <summary>
        /// Количество байт для чтения
        /// </summary>
        public byte Size;
        /// <summary>
        /// КС
        /// </summary>
        public ushort CRC;
        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="_Adr">Адрес устройства</param>
        /// <param name="_Size">Количество байт для чтения</param>
        public Get_EEPROM_Var(byte _Adr, byte _Size)
        {
            CMD = 0x48;
            Adr = _Adr;
            Size = _Size;
            CRC = 0;
            CRC = global::CRC.CRC16.Crc16((byte[])this);
        }
        /// <summary>
        /// Преобразование в массив байтов
        /// </summary>
        public static explicit operator byte[](Get_EEPROM_Var c)
        {
            // 5-byte request: command, address, requested byte count, CRC.
            byte[] t = new byte[] {c.CMD, c.Adr, c.Size, (byte)(c.CRC & 0xFF), (byte)((c.CRC >> 8) & 0xFF)};
            return t;
        }
    }
    /// <summary>
    /// Ответ чтения EEPROM переменной длины
    /// </summary>
    public struct Re_Get_EEPROM_Var
    {
        /// <summary>
        /// Байт команды
        /// </summary>
        private byte CMD;
        /// <summary>
        /// Адрес устройства
        /// </summary>
        public byte Adr;
        /// <summary>
        /// Кол-во байт
        /// </summary>
        public byte Size;
        /// <summary>
        /// Данные
        /// </summary>
        public byte[] B;
        /// <summary>
        /// Статус передачи
        /// </summary>
        public byte Status;
        /// <summary>
        /// CRC
        /// </summary>
        public ushort CRC;
        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="_size">Кол-во байт для чтения</param>
        public Re_Get_EEPROM_Var(int _size)
        {
            // B keeps the full _size while Size holds its byte cast, so 300 gives Size 44 and a
            // 300-byte B. Use this constructor so that B is allocated.
            CMD = 0;
            Adr = 0;
            B = new byte[_size];
            Size = (byte)_size;
            Status = 0;
            CRC = 0;
        }
        /// <summary>
        /// Преобразование структуры в массив байтов
        /// </summary>
        /// <param name="c">Структура Re_Get_EEPROM_Var</param>
        public static explicit operator byte[](Re_Get_EEPROM_Var c)
        {
            // The length follows B.Length, not Size. A parsed frame whose Size byte disagrees with
            // its data length therefore serializes back byte for byte, which Check_CRC relies on.
            byte[] t = new byte[c.B.Length + 6];
            int i = 0;
            t[i++] = c.CMD;
            t[i++] = c.Adr;
            t[i++] = c.Size;
            for(int k=0;k<c.B.Length;k++)
            {
                t[i++] = c.B[k];
            }
            t[i++] = c.Status;
            t[i++] = (byte)(c.CRC & 0xFF);
            t[i++] = (byte)((c.CRC >> 8) & 0xFF);
            return t;
        }
        /// <summary>
        /// Преобразование массива байтов в структуру
        /// </summary>
        /// <param name="Arr">Цифровой массив</param>
        /// <returns>Структура Re_Get_EEPROM_Var</returns>
        public static explicit operator Re_Get_EEPROM_Var(byte[] Arr)
        {
            // The data length comes from the array length, not from the received Size byte: a
            // 10-byte reply yields 4 data bytes. Fewer than 6 bytes gives a negative length, and
            // array creation throws OverflowException.
            int Ln = Arr.Length - 6;
            Re_Get_EEPROM_Var t = new Re_Get_EEPROM_Var(Ln);
            int i=0;
            t.CMD = Arr[i++];
            t.Adr = Arr[i++];
            // Size keeps the received byte even when it differs from B.Length.
            t.Size = Arr[i++];
            for(int k=0; k<Ln;k++)
            {
                t.B[k] = Arr[i++];
            }
            t.Status = Arr[i++];
            t.CRC = Arr[i++];
            t.CRC |= (ushort)(Arr[i++] << 8);
            return t;
        }
        /// <summary>
        /// Возвращает длину структуры
        /// </summary>
        public int SizeOf()
        {
            // Six framing bytes here, because the Size byte is included.
            return 6 + B.Length;
        }
        /// <summary>
        /// Проверка контрольной суммы
        /// </summary>
        /// <returns></returns>
        public bool Check_CRC()
        {
            return global::CRC.CRC16.Check_CRC16((byte[])this, CRC);
        }
    }
    /// <summary>
    /// Команда записи данных в EEPROM длиной до 4 байт 
    /// </summary>
    public struct Write_EEPROM
    {
        /// <summary>
        /// Байт команды
        /// </summary>
        public byte CMD;
        /// <summary>
        /// Адрес устройства
        /// </summary>
        public byte Adr;
        /// <summary>
        /// Данные для записи
        /// </summary>
        public byte B1;
        /// <summary>
        /// Данные для записи
        /// </summary>
        public byte B2;
        /// <summary>
        /// Данные для записи
        /// </summary>
        public byte B3;
        /// <summary>
        /// Данные для записи
        /// </summary>
        public byte B4;
        /// <summary>
        /// КС
        /// </summary>
        public ushort CRC;
        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="_Adr">Адрес передачи</param>
        public Write_EEPROM(byte _Adr)
        {
            // This constructor leaves the data bytes and CRC at zero. Only the byte[] constructor
            // below computes a CRC.
            CMD = 0x50;
            Adr = _Adr;
            B1 = 0;
            B2 = 0;
            B3 = 0;
            B4 = 0;
            CRC = 0;
        }

        public Write_EEPROM(byte _Adr, byte[] data)
        {
            CMD = 0x50;
            Adr = _Adr;
            // data needs at least four bytes, and only the first four are used.
            B1 = data[0];
            B2 = data[1];
            B3 = data[2];
            B4 = data[3];
            CRC = 0;
            CRC = global::CRC.CRC16.Crc16((byte[])this);
        }
        /// <summary>
        /// Преобразование структуру в массив байтов
        /// </summary>
        /// <param name="c">Структура Write_EEPROM</param>
        public static explicit operator byte[](Write_EEPROM c)
        {
            // 8-byte frame: command, address, four data bytes, CRC.
            byte[] t = new byte[] { c.CMD, c.Adr, c.B1, c.B2, c.B3, c.B4, (byte)(c.CRC & 0xFF), (byte)((c.CRC >> 8) & 0xFF) };
            return t;
        }
    }
    /// <summary>
    /// ответ на запись данных в EEPROM 
    /// </summary>
    public struct Re_Write_EEPROM
    {
        /// <summary>
        /// Байт команды
        /// </summary>
        private byte CMD;
        /// <summary>
        /// Адрес устройства
        /// </summary>
        public byte Adr;
        /// <summary>
        /// Байт статуса
        /// </summary>
        public byte Status;
        /// <summary>
        /// КС
        /// </summary>
        public ushort CRC;

        /// <summary>
        /// Преобразование структуру в массив байтов
        /// </summary>
        /// <param name="c">Структура Re_Write_EEPROM</param>
        public static explicit operator byte[](Re_Write_EEPROM c)
        {
            byte[] t = new byte[] {c.CMD, c.Adr, c.Status, (byte)(c.CRC & 0xFF), (byte)((c.CRC >> 8) & 0xFF)};
            return t;
        }

        /// <summary>
        /// Преобразование массива байт в структуру ответа
        /// </summary>
        /// <param name="Arr">массив байтов</param>
        public static explicit operator Re_Write_EEPROM(byte[] Arr)
        {
            // new Re_Write_EEPROM() starts every field at zero, and each is then read from the
            // 5-byte reply: command, address, status, CRC. Shorter arrays throw.
            Re_Write_EEPROM t = new Re_Write_EEPROM();
            t.CMD = Arr[0];
            t.Adr = Arr[1];
            t.Status = Arr[2];
            t.CRC = Arr[3];
            t.CRC |= (ushort)(Arr[4] << 8);
            return t;
        }
        /// <summary>
        /// Проверка контрольной суммы
        /// </summary>
        /// <returns></returns>
        public bool Check_CRC()
        {
            return global::CRC.CRC16.Check_CRC16((byte[])this, CRC);
        }

    }
    /// <summary>
    /// команда записи данных в EEPROM 
    /// </summary>
    public struct Write_Full_EEPROM
    {
        /// <summary>
        /// Байт команды
        /// </summary>
        public byte CMD;
        /// <summary>
        /// Адрес устройства
        /// </summary>
        public byte Adr;
        /// <summary>
        /// Данные для записи
        /// </summary>
        public byte B1;
        /// <summary>
        /// Данные для записи
        /// </summary>
        public byte B2;
        /// <summary>
        /// Данные для записи
        /// </summary>
        public byte B3;
        /// <summary>
        /// Данные для записи
        /// </summary>
        public byte B4;
        /// <summary>
        /// Данные для записи
        /// </summary>
        public byte B5;
        /// <summary>
        /// Данные для записи
        /// </summary>
        public byte B6;
        /// <summary>
        /// КС
        /// </summary>
        public ushort CRC;
        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="_Adr">Адрес передачи</param>
        public Write_Full_EEPROM(byte _Adr, Re_Get_Full_EEPROM Data_EEPROM)
        {
            CMD = 0x54;
            Adr = _Adr;
            // Only B[0] to B[5] of the reply are used. The address comes from _Adr, not from
            // Data_EEPROM.Adr. A reply created with new Re_Get_Full_EEPROM() has a null B and
            // throws here.
            B1 = Data_EEPROM.B[0];
            B2 = Data_EEPROM.B[1];
            B3 = Data_EEPROM.B[2];
            B4 = Data_EEPROM.B[3];
            B5 = Data_EEPROM.B[4];
            B6 = Data_EEPROM.B[5];
            CRC = 0;
            CRC = global::CRC.CRC16.Crc16((byte[])this);
        }
        public Write_Full_EEPROM(byte _Adr, byte[] data)
        {
            CMD = 0x54;
            Adr = _Adr;
            // data needs at least six bytes, and only the first six are used.
            B1 = data[0];
            B2 = data[1];
            B3 = data[2];
            B4 = data[3];
            B5 = data[4];
            B6 = data[5];
            CRC = 0;
            CRC = global::CRC.CRC16.Crc16((byte[])this);
        }
        /// <summary>
        /// Преобразование структуру в массив байтов
        /// </summary>
        /// <param name="c">Структура Write_Full_EEPROM</param>
        public static explicit operator byte[](Write_Full_EEPROM c)
        {
            // 10-byte frame: command, address, six data bytes, CRC.
            byte[] t = new byte[] { c.CMD, c.Adr, c.B1, c.B2, c.B3, c.B4, c.B5, c.B6, (byte)(c.CRC & 0xFF), (byte)((c.CRC >> 8) & 0xFF) };
            return t;
        }
    }
    /// <summary>
    /// ответ на запись данных в EEPROM 
    /// </summary>
    public struct Re_Write_Full_EEPROM
    {
        /// <summary>
        /// Байт команды
        /// </summary>
        private byte CMD;
        /// <summary>
        /// Адрес устройства
        /// </summary>
        public byte Adr;
        /// <summary>
        /// Байт статуса
        /// </summary>
        public byte Status;
        /// <summary>
        /// КС
        /// </summary>
        public ushort CRC;

        /// <summary>
        /// Преобразование структуру в массив байтов
        /// </summary>
        /// <param name="c">Структура Re_Write_Full_EEPROM</param>
        public static explicit operator byte[](Re_Write_Full_EEPROM c)
        {
            byte[] t = new byte[] { c.CMD, c.Adr, c.Status, (byte)(c.CRC & 0xFF), (byte)((c.CRC >> 8) & 0xFF) };
            return t;
        }

        /// <summary>
        /// Преобразование массива байт в структуру ответа
        /// </summary>
        /// <param name="Arr">массив байтов</param>
        public static explicit operator Re_Write_Full_EEPROM(byte[] Arr)
        {
            Re_Write_Full_EEPROM t = new Re_Write_Full_EEPROM();
            t.CMD = Arr[0];
            t.Adr = Arr[1];
            t.Status = Arr[2];
            t.CRC = Arr[3];
            t.CRC |= (ushort)(Arr[4] << 8);
            return t;
        }
        /// <summary>
        /// Проверка контрольной суммы
        /// </summary>
        /// <returns></returns>
        public bool Check_CRC()
        {
            return global::CRC.CRC16.Check_CRC16((byte[])this, CRC);
        }
    }
    #region Write_Full_EEPROM_CRC
    /// <summary>
    /// команда записи данных в EEPROM 
    /// </summary>
    public struct Write_Full_EEPROM_CRC
    {
        /// <summary>
        /// Байт команды
        /// </summary>
        public byte CMD;
        /// <summary>
        /// Адрес устройства
        /// </summary>
        public byte Adr;
        /// <summary>
        /// Данные для записи
        /// </summary>
        public byte B1;
        /// <summary>
        /// Данные для записи
        /// </summary>
        public byte B2;
        /// <summary>
        /// Данные для записи
        /// </summary>
        public byte B3;
        /// <summary>
        /// Данные для записи
        /// </summary>
        public byte B4;
        /// <summary>
        /// Данные для записи
        /// </summary>
        public byte B5;
        /// <summary>
        /// Данные для записи
        /// </summary>
        public byte B6;
        /// <summary>
        /// КС
        /// </summary>
        public ushort CRC;
        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="_Adr">Адрес передачи</param>
        public Write_Full_EEPROM_CRC(byte _Adr, Re_Get_Full_EEPROM Data_EEPROM)
        {
            // Same payload and CRC handling as Write_Full_EEPROM, but with command byte 0x57.
            CMD = 0x57;
            Adr = _Adr;
            B1 = Data_EEPROM.B[0];
            B2 = Data_EEPROM.B[1];
            B3 = Data_EEPROM.B[2];
            B4 = Data_EEPROM.B[3];
            B5 = Data_EEPROM.B[4];
            B6 = Data_EEPROM.B[5];
            CRC = 0;
            CRC = global::CRC.CRC16.Crc16((byte[])this);
        }
        public Write_Full_EEPROM_CRC(byte _Adr, byte[] _data)
        {
            CMD = 0x57;
            Adr = _Adr;
            B1 = _data[0];
            B2 = _data[1];
            B3 = _data[2];
            B4 = _data[3];
            B5 = _data[4];
            B6 = _data[5];
            CRC = 0;
            CRC = global::CRC.CRC16.Crc16((byte[])this);
        }
        /// <summary>
        /// Преобразование структуру в массив байтов
        /// </summary>
        /// <param name="c">Структура Write_Full_EEPROM_CRC</param>
        public static explicit operator byte[](Write_Full_EEPROM_CRC c)
        {
            byte[] t = new byte[] { c.CMD, c.Adr, c.B1, c.B2, c.B3, c.B4, c.B5, c.B6, (byte)(c.CRC & 0xFF), (byte)((c.CRC >> 8) & 0xFF) };
            return t;
        }

        /// <summary>
        /// Преобразование структуру в струкутру без CRC
        /// </summary>
        /// <param name="Data">Данные для записи</param>
        public static explicit operator Write_Full_EEPROM(Write_Full_EEPROM_CRC Data)
        {
            // new Write_Full_EEPROM() leaves CRC at zero, so the CRC below is computed with zeroed
            // CRC bytes, as in that struct's constructors.
            Write_Full_EEPROM m = new Write_Full_EEPROM();
            // The command byte is replaced, so the CRC has to be recomputed; the carried one was
            // computed from a frame holding 0x57.
            m.CMD = 0x54;
            m.Adr = Data.Adr;
            m.B1 = Data.B1;
            m.B2 = Data.B2;
            m.B3 = Data.B3;
            m.B4 = Data.B4;
            m.B5 = Data.B5;
            m.B6 = Data.B6;
            m.CRC = global::CRC.CRC16.Crc16((byte[])m);
            return m;
        }
    }
    /// <summary>
    /// ответ на запись данных в EEPROM 
    /// </summary>
    public struct Re_Write_Full_EEPROM_CRC
    {
        /// <summary>
        /// Байт команды
        /// </summary>
        private byte CMD;
        /// <summary>
        /// Адрес устройства
        /// </summary>
        public byte Adr;
        /// <summary>
        /// Байт статуса
        /// </summary>
        public byte Status;
        /// <summary>
        /// КС
        /// </summary>
        public ushort CRC;

        /// <summary>
        /// Преобразование структуру в массив байтов
        /// </summary>
        /// <param name="c">Структура Re_Write_Full_EEPROM_CRC</param>
        public static explicit operator byte[](Re_Write_Full_EEPROM_CRC c)
        {
            byte[] t = new byte[] { c.CMD, c.Adr, c.Status, (byte)(c.CRC & 0xFF), (byte)((c.CRC >> 8) & 0xFF) };
            return t;
        }

        /// <summary>
        /// Преобразование массива байт в структуру ответа
        /// </summary>
        /// <param name="Arr">массив байтов</param>
        public static explicit operator Re_Write_Full_EEPROM_CRC(byte[] Arr)
        {
            Re_Write_Full_EEPROM_CRC t = new Re_Write_Full_EEPROM_CRC();
            t.CMD = Arr[0];
            t.Adr = Arr[1];
            t.Status = Arr[2];
            t.CRC = Arr[3];
            t.CRC |= (ushort)(Arr[4] << 8);
            return t;
        }
        /// <summary>
        /// Проверка контрольной суммы
        /// </summary>
        /// <returns></returns>
        public bool Check_CRC()
        {
            return global::CRC.CRC16.Check_CRC16((byte[])this, CRC);
        }
    }
    #endregion


    /// <summary>
    /// команда записи нового адреса датчика
    /// </summary>
    public struct Write_Addr_EEPROM
    {
        /// <summary>
        /// Байт команды
        /// </summary>
        private byte CMD;
        /// <summary>
        /// Адрес устройства
        /// </summary>
        public byte Adr;
        /// <summary>
        /// Новый адрес устройства
        /// </summary>
        public byte NewAdr;
        /// <summary>
        /// КС
        /// </summary>
        public ushort CRC;
        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="_Adr">Адрес устройства</param>
        /// <param name="_NewAdr">Новый адрес устройства</param>
        public Write_Addr_EEPROM(byte _Adr, byte _NewAdr)
        {
            CMD = 0x58;
            Adr = _Adr;
            NewAdr = _NewAdr;
            CRC = 0;
            CRC = global::CRC.CRC16.Crc16((byte[])this);
        }
        /// <summary>
        /// Преобразование структуру в массив байтов
        /// </summary>
        /// <param name="c">Структура Write_Addr_EEPROM</param>
        public static explicit operator byte[](Write_Addr_EEPROM c)
        {
            // 5-byte frame: command, current address, new address, CRC.
            byte[] t = new byte[] { c.CMD, c.Adr, c.NewAdr, (byte)(c.CRC & 0xFF), (byte)((c.CRC >> 8) & 0xFF) };
            return t;
        }
    }
    /// <summary>
    /// ответ на запись адреса
    /// </summary>
    public struct Re_Write_Addr_EEPROM
    {
        /// <summary>
        /// Байт команды
        /// </summary>
        private byte CMD;
        /// <summary>
        /// Адрес устройства
        /// </summary>
        public byte Adr;
        /// <summary>
        /// Байт статуса
        /// </summary>
        public byte Status;
        /// <summary>
        /// КС
        /// </summary>
        public ushort CRC;

        /// <summary>
        /// Преобразование структуру в массив байтов
        /// </summary>
        /// <param name="c">Структура Re_Write_Addr_EEPROM</param>
        public static explicit operator byte[](Re_Write_Addr_EEPROM c)
        {
            byte[] t = new byte[] { c.CMD, c.Adr, c.Status, (byte)(c.CRC & 0xFF), (byte)((c.CRC >> 8) & 0xFF) };
            return t;
        }

        /// <summary>
        /// Преобразование массива байт в структуру ответа
        /// </summary>
        /// <param name="Arr">массив байтов</param>
        public static implicit operator Re_Write_Addr_EEPROM(byte[] Arr)
        {
            // This conversion is implicit, unlike the other replies, so a byte[] assigned to this
            // type converts without a cast. The array still needs at least five bytes.
            Re_Write_Addr_EEPROM t = new Re_Write_Addr_EEPROM();
            t.CMD = Arr[0];
            t.Adr = Arr[1];
            t.Status = Arr[2];
            t.CRC = Arr[3];
            t.CRC |= (ushort)(Arr[4] << 8);
            return t;
        }
        /// <summary>
        /// Проверка контрольной суммы
        /// </summary>
        /// <returns></returns>
        public bool Check_CRC()
        {
            return global::CRC.CRC16.Check_CRC16((byte[])this, CRC);
        }
    }

    /// <summary>
    /// Команда записи EEPROM переменной длины
    /// </summary>
    public struct Write_EEPROM_Var_CRC
    {
        /// <summary>
        /// Байт команды
        /// </summary>
        private byte CMD;
        /// <summary>
        /// Адрес устройства
        /// </summary>
        public byte Adr;
        /// <summary>
        /// Количество байт для записи
        /// </summary>
        public byte Size;
        /// <summary>
        /// Байты для записи
        /// </summary>
        public byte[] Data;
        /// <summary>
        /// КС
        /// </summary>
        public ushort CRC;
        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="_size">Количество байт для записи</param>
        public Write_EEPROM_Var_CRC(int _size)
        {
            CMD = 0x59;
            Adr = 0;
            // CRC stays zero in every constructor of this struct; Update_CRC is what sets it.
            Size = (byte)_size;
            Data = new byte[_size];
            CRC = 0;
        }

        public Write_EEPROM_Var_CRC(byte _adr, byte[] _data)
        {
            CMD = 0x59;
            Adr = _adr;
            // Lengths above 255 wrap: a 300-byte array gives Size 44, and only its first 44 bytes
            // are copied.
            Size = (byte)_data.Length;
            // Data is a copy, so later changes to _data do not reach the frame.
            Data = new byte[Size];
            for (int i = 0; i < Size; i++)
            {
                Data[i] = _data[i];
            }
            CRC = 0;
        }

        public Write_EEPROM_Var_CRC(Re_Get_EEPROM_Var EEPROM)
        {
            CMD = 0x59;
            Adr = EEPROM.B[0];
            // Data is sized by Size, not by B.Length. EEPROM.Size must not exceed EEPROM.B.Length,
            // or the copy loop throws IndexOutOfRangeException.
            Size = EEPROM.Size;
            Data = new byte[EEPROM.Size];
            for (int i = 0; i < EEPROM.Size; i++)
            {
                Data[i] = EEPROM.B[i];
            }
            CRC = 0;
        }

        public Write_EEPROM_Var_CRC(Re_Get_EEPROM EEPROM_Lite)
        {
            CMD = 0x59;
            Adr = EEPROM_Lite.B[0];
            // Always four bytes, the fixed data length of Re_Get_EEPROM.
            Size = 4;
            Data = new byte[Size];
            Data[0] = EEPROM_Lite.B[0];
            Data[1] = EEPROM_Lite.B[1];
            Data[2] = EEPROM_Lite.B[2];
            Data[3] = EEPROM_Lite.B[3];
            CRC = 0;
        }
        /// <summary>
        /// Преобразование структуру в массив байтов
        /// </summary>
        /// <param name="c">Структура Write_EEPROM_Var_CRC</param>
        public static explicit operator byte[](Write_EEPROM_Var_CRC c)
        {
            // The length is Size + 5 and is taken from Size, so Data must hold at least Size
            // bytes.
            byte[] t = new byte[c.Size + 5];
            int i = 0;
            t[i++] = c.CMD;
            t[i++] = c.Adr;
            t[i++] = c.Size;
            for (int k = 0; k < c.Size; k++)
            {
                t[i++] = c.Data[k];
            }
            t[i++] = (byte)(c.CRC & 0xFF);
            t[i++] = (byte)((c.CRC >> 8) & 0xFF);
            return t;
        }

        /// <summary>
        /// Обновление контрольной суммы
        /// </summary>
        public void Update_CRC()
        {
            // Order matters. The inner CRC is computed over all of Data, including its last two
            // bytes as they stand, and then written into those two bytes high byte first. The
            // frame CRC is computed afterwards so that it includes the embedded value. Data needs
            // at least two bytes.
            ushort tmp = global::CRC.CRC16.Crc16(Data);
            Data[Data.Length - 1] = (byte)(tmp & 0xFF);
            Data[Data.Length - 2] = (byte)((tmp >> 8) & 0xFF);
            // The frame passed here carries the CRC field's current value, which is zero only
            // until the first call.
            CRC = global::CRC.CRC16.Crc16((byte[])this);
        }
    }
    /// <summary>
    /// Ответ записи EEPROM переменной длины
    /// </summary>
    public struct Re_Write_EEPROM_Var
    {
        /// <summary>
        /// Байт команды
        /// </summary>
        private byte CMD;
        /// <summary>
        /// Адрес устройства
        /// </summary>
        public byte Adr;
        /// <summary>
        /// Байт статуса
        /// </summary>
        public byte Status;
        /// <summary>
        /// КС
        /// </summary>
        public ushort CRC;

        /// <summary>
        /// Преобразование структуру в массив байтов
        /// </summary>
        /// <param name="c">Структура Re_Write_EEPROM_Var</param>
        public static explicit operator byte[](Re_Write_EEPROM_Var c)
        {
            byte[] t = new byte[] { c.CMD, c.Adr, c.Status, (byte)(c.CRC & 0xFF), (byte)((c.CRC >> 8) & 0xFF) };
            return t;
        }

        /// <summary>
        /// Преобразование массива байт в структуру ответа
        /// </summary>
        /// <param name="Arr">массив байтов</param>
        public static explicit operator Re_Write_EEPROM_Var(byte[] Arr)
        {
            // 5-byte reply: command, address, status, CRC. Shorter arrays throw.
            Re_Write_EEPROM_Var t = new Re_Write_EEPROM_Var();
            t.CMD = Arr[0];
            t.Adr = Arr[1];
            t.Status = Arr[2];
            t.CRC = Arr[3];
            t.CRC |= (ushort)(Arr[4] << 8);
            return t;
        }
        /// <summary>
        /// Проверка контрольной суммы
        /// </summary>
        /// <returns></returns>
        public bool Check_CRC()
        {
            return global::CRC.CRC16.Check_CRC16((byte[])this, CRC);
        }
    }

    /// <summary>
    /// Команда чтения идентификатора
    /// </summary>
    public struct Get_ID
    {
        /// <summary>
        /// Байт команды
        /// </summary>
        public byte CMD;
        /// <summary>
        /// Адрес устройства
        /// </summary>
        public byte Adr;
        /// <summary>
        /// КС
        /// </summary>
        public ushort CRC;
        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="_Adr">Адрес устройства</param>
        public Get_ID(byte _Adr)
        {
            CMD = 0x41;
            Adr = _Adr;
            CRC  = 0;
            CRC = global::CRC.CRC16.Crc16((byte[])this);
        }
        /// <summary>
        /// Преобразование в массив байтов
        /// </summary>
        public static explicit operator byte[](Get_ID c)
        {
            // 4-byte request: command, address, CRC.
            byte[] t = new byte[] {c.CMD, c.Adr, (byte)(c.CRC & 0xFF), (byte)((c.CRC >> 8) & 0xFF) };
            return t;
        }
    }
    /// <summary>
    /// Ответ чтения идентификатор
    /// </summary>
    public struct Re_Get_ID
    {
        /// <summary>
        /// Байт команды
        /// </summary>
        public byte CMD;
        /// <summary>
        /// Адрес устройства
        /// </summary>
        public byte Adr;
        /// <summary>
        /// Данные
        /// </summary>
        public byte[] ID;
        /// <summary>
        /// Байт статуса
        /// </summary>
        public byte Status;
        /// <summary>
        /// КС
        /// </summary>
        public ushort CRC;
        /// <summary>
        /// Концструктор
        /// </summary>
        /// <param name="x"></param>
        public Re_Get_ID(int x)
        {
            CMD = 0;
            Adr = 0;
            // ID is always four bytes. Use this constructor so that it is allocated; with a null
            // ID, serialization throws.
            ID = new byte[4];
            Status = 0;
            CRC = 0;
        }
        /// <summary>
        /// Преобразование структуры в массив байтов
        /// </summary>
        /// <param name="c"> Структура Re_Get_ID </param>
        public static explicit operator byte[](Re_Get_ID c)
        {
            byte[] t = new byte[] {c.CMD, c.Adr, c.ID[0], c.ID[1], c.ID[2], c.ID[3],
                                    c.Status, (byte)(c.CRC & 0xFF), (byte)((c.CRC >> 8) & 0xFF)};
            return t;
        }

        /// <summary>
        /// Преобразование массива байтов в структуру
        /// </summary>
        /// <param name="Arr">Цифровой массив</param>
        /// <returns>Структура Re_Get_ID</returns>
        public static explicit operator Re_Get_ID(byte[] Arr)
        {
            Re_Get_ID t = new Re_Get_ID(0);
            // Needs at least 9 bytes. Extra bytes are ignored.
            t.CMD = Arr[0];
            t.Adr = Arr[1];
            t.ID[0] = Arr[2];
            t.ID[1] = Arr[3];
            t.ID[2] = Arr[4];
            t.ID[3] = Arr[5];
            t.Status = Arr[6];
            t.CRC = Arr[7];
            t.CRC |= (ushort)(Arr[8] << 8);

            return t;
        }
        /// <summary>
        /// Возвращает длину структуры
        /// </summary>
        public int SizeOf()
        {
            // 5 + 4 = 9, the serialized length.
            return 5 + ID.Length;
        }
        /// <summary>
        /// Проверка контрольной суммы
        /// </summary>
        /// <returns></returns>
        public bool Check_CRC()
        {
            return global::CRC.CRC16.Check_CRC16((byte[])this, CRC);
        }
    }
    /// <summary>
    /// Команда чтения индентификатора переменной длины
    /// </summary>
    public struct Get_ID_Var
    {
        /// <summary>
        /// Байт команды
        /// </summary>
        private byte CMD;
        /// <summary>
        /// Адрес устройства
        /// </summary>
        public byte Adr;
        /// <summary>
        /// Количество байт
        /// </summary>
        public byte Size;
        /// <summary>
        /// КС
        /// </summary>
        public ushort CRC;
        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="_Adr">Адрес устройства</param>
        /// <param name="_Size">Количество байт</param>
        public Get_ID_Var(byte _Adr, byte _Size)
        {
            CMD = 0x47;
            Adr = _Adr;
            Size = _Size;
            CRC = 0;
            CRC = global::CRC.CRC16.Crc16((byte[])this);
        }
        /// <summary>
        /// Преобразование в массив байтов
        /// </summary>
        public static explicit operator byte[](Get_ID_Var c)
        {
            byte[] t = new byte[] {c.CMD, c.Adr, c.Size, (byte)(c.CRC & 0xFF), (byte)((c.CRC >> 8) & 0xFF) };
            return t;
        }
    }
    /// <summary>
    /// Ответ чтения индентификатора переменной длины
    /// </summary>
    public struct Re_Get_ID_Var
    {
        /// <summary>
        /// Байт команды
        /// </summary>
        private byte CMD;
        /// <summary>
        /// Адрес устройства
        /// </summary>
        public byte Adr;
        /// <summary>
        /// Количество байт
        /// </summary>
        public byte Size;
        /// <summary>
        /// Данные
        /// </summary>
        public byte[] ID;
        /// <summary>
        /// Байт статуса
        /// </summary>
        public byte Status;
        /// <summary>
        /// КС
        /// </summary>
        public ushort CRC;
        /// <summary>
        /// Концструктор
        /// </summary>
        /// <param name="size">Количество байт</param>
        public Re_Get_ID_Var(int size)
        {
            CMD = 0;
            Adr = 0;
            // ID keeps the full size while Size holds its byte cast.
            ID = new byte[size];
            Size = (byte)size;
            Status = 0;
            CRC = 0;
        }
        /// <summary>
        /// Преобразование структуры в массив байтов
        /// </summary>
        /// <param name="c"> Структура Re_Get_ID_Var </param>
        public static explicit operator byte[](Re_Get_ID_Var c)
        {
            // The length follows ID.Length, not Size, so a parsed reply serializes back to the
            // bytes received.
            byte[] t = new byte[c.ID.Length + 6];
            int i = 0;
            t[i++] = c.CMD;
            t[i++] = c.Adr;
            t[i++] = c.Size;
            for(int k=0;k<c.ID.Length;k++)
            {
                t[i++] = c.ID[k];
            }
            t[i++] = c.Status;
            t[i++] = (byte)(c.CRC & 0xFF);
            t[i++] = (byte)((c.CRC >> 8) & 0xFF);
            return t;
        }
        /// <summary>
        /// Преобразование массива байтов в структуру
        /// </summary>
        /// <param name="Arr">Цифровой массив</param>
        /// <returns>Структура Re_Get_ID_Var</returns>
        public static explicit operator Re_Get_ID_Var(byte[] Arr)
        {
            // The ID length comes from the array length: a 10-byte reply gives 4 ID bytes. Under 6
            // bytes, array creation throws OverflowException.
            int real_size = Arr.Length - 6;
            Re_Get_ID_Var t = new Re_Get_ID_Var(real_size);
            int i = 0;
            t.CMD = Arr[i++];
            t.Adr = Arr[i++];
            // Size keeps the received byte even when it disagrees with the ID length.
            t.Size = Arr[i++];
            for(int k=0;k< real_size;k++)
            {
                t.ID[k] = Arr[i++];
            }
            t.Status = Arr[i++];
            t.CRC = Arr[i++];
            t.CRC |= (ushort)(Arr[i++] << 8);

            return t;
        }
        /// <summary>
        /// Проверка контрольной суммы
        /// </summary>
        /// <returns></returns>
        public bool Check_CRC()
        {
            return global::CRC.CRC16.Check_CRC16((byte[])this, CRC);
        }
    }

    /// <summary>
    /// Команда чтения произвольных регистров переменной длины
    /// </summary>
    public struct Get_ReadRegVar
    {
        /// <summary>
        /// Команда
        /// </summary>
        private byte CMD;
        /// <summary>
        /// Адрес устройства
        /// </summary>
        public byte Adr;
        /// <summary>
        /// Начальный адрес регистра
        /// </summary>
        public ushort Address;
        /// <summary>
        /// Кол-во регистров для чтения
        /// </summary>
        public byte Size;
        /// <summary>
        /// Контрольная сумма
        /// </summary>
        public ushort CRC;

        public static implicit operator byte[](Get_ReadRegVar c)
        {
            // 7-byte request. The register address goes low byte first at offsets 2 and 3.
            byte[] t = new byte[] {c.CMD, c.Adr, (byte)(c.Address & 0xFF), (byte)((c.Address >> 8) & 0xFF),
                c.Size, (byte)(c.CRC & 0xFF), (byte)((c.CRC >> 8) & 0xFF) };
            return t;
        }

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="_Adr">Адрес прибора</param>
        /// <param name="_Address">Начальный адрес</param>
        /// <param name="_Size">Кол-во регистров для чтения</param>
        public Get_ReadRegVar(byte _Adr, ushort _Address, byte _Size)
        {
            CMD = 0x49;
            Adr = _Adr;
            Address = _Address;
            Size = _Size;
            CRC = 0;
            CRC = global::CRC.CRC16.Crc16((byte[])this);
        }
    }
    /// <summary>
    /// Ответ на чтение регистров переменной длины
    /// </summary>
    public struct Re_Get_ReadRegVar
    {
        /// <summary>
        /// Байт команды
        /// </summary>
        private byte CMD;
        /// <summary>
        /// Адрес устройства
        /// </summary>
        public byte Adr;
        /// <summary>
        /// Кол-во байт данных
        /// </summary>
        public byte ReSize;
        /// <summary>
        /// Данные для чтения
        /// </summary>
        public byte[] Data;
        /// <summary>
        /// Статус
        /// </summary>
        public byte Status;
        /// <summary>
        /// КС
        /// </summary>
        public ushort CRC;
        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="size">Размер передачи</param>
        public Re_Get_ReadRegVar(int size)
        {
            CMD = 0;
            Adr = 0;
            Data = new byte[size];
            ReSize = (byte)size;
            Status = 0;
            CRC = 0;
        }

        public static explicit operator byte[](Re_Get_ReadRegVar c)
        {
            // The length follows Data.Length, and ReSize is written back unmasked, so a parsed
            // reply reserializes to the bytes received.
            byte[] t = new byte[c.Data.Length + 6];
            int i = 0;
            t[i++] = c.CMD;
            t[i++] = c.Adr;
            t[i++] = c.ReSize;
            for(int k= 0; k < c.Data.Length;k++)
            {
                t[i++] = c.Data[k];
            }
            t[i++] = c.Status;
            t[i++] = (byte)(c.CRC & 0xFF);
            t[i++] = (byte)((c.CRC >> 8) & 0xFF);
            return t;
        }

        /// <summary>
        /// Преобразование принятого массива в структуру
        /// </summary>
        /// <param name="Arr">Принятый массив</param>
        /// <returns>Структура Re_Get_ReadRegVar</returns>
        public static explicit operator Re_Get_ReadRegVar(byte[] Arr)
        {
            // Only the low six bits of the count byte give the data length, 0 to 63 bytes, while
            // ReSize keeps the full byte. Example: 0x45 means 5 data bytes, an 11-byte frame, and
            // ReSize 0x45. Bytes past count + 6 are ignored, and a shorter array throws.
            Re_Get_ReadRegVar t = new Re_Get_ReadRegVar(Arr[2] & 0x3F);
            int i = 0;
            t.CMD = Arr[i++];
            t.Adr = Arr[i++];
            t.ReSize = Arr[i++];
            for(int k=0;k< (Arr[2] & 0x3F); k++)
            {
                t.Data[k] = Arr[i++];
            }
            t.Status = Arr[i++];
            t.CRC = Arr[i++];
            t.CRC |= (ushort)(Arr[i++] << 8);

            return t;
        }
        /// <summary>
        /// Проверка контрольной суммы
        /// </summary>
        /// <returns></returns>
        public bool Check_CRC()
        {
            return global::CRC.CRC16.Check_CRC16((byte[])this, CRC);
        }
    }

    /// <summary>
    /// команда для перехода в резим обнаружения датчиков
    /// </summary>
    public struct Set_AutoDetect
    {
        /// <summary>
        /// Команда
        /// </summary>
        private byte CMD;
        /// <summary>
        /// Адрес устройства
        /// </summary>
        public byte Adr;
        /// <summary>
        /// КС
        /// </summary>
        public ushort CRC;
        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="_Adr">Адрес датчиков</param>
        public Set_AutoDetect(byte _Adr)
        {
            CMD = 0x51;
            Adr = _Adr;
            CRC = 0;
            CRC = global::CRC.CRC16.Crc16((byte[])this);
        }

        public static implicit operator byte[](Set_AutoDetect c)
        {
            // 4-byte frame: command, address, CRC.
            byte[] t = new byte[] { c.CMD, c.Adr, (byte)(c.CRC & 0xFF), (byte)((c.CRC >> 8) & 0xFF) };
            return t;
        }
    }
    /// <summary>
    /// Ответ на команду перехода в режим обнаружения датчиков
    /// </summary>
    public struct Re_Set_AutoDetect
    {
        /// <summary>
        /// Команда
        /// </summary>
        private byte CMD;
        /// <summary>
        /// Адрес отправителя
        /// </summary>
        public byte Adr;
        /// <summary>
        /// Байт статуса
        /// </summary>
        public byte Status;
        /// <summary>
        /// КС
        /// </summary>
        public ushort CRC;

        public static explicit operator byte[](Re_Set_AutoDetect c)
        {
            byte[] t = new byte[] { c.CMD, c.Adr, c.Status, (byte)(c.CRC & 0xFF), (byte)((c.CRC >> 8) & 0xFF) };
            return t;
        }
        /// <summary>
        /// Преобразование принятого массива в структуру
        /// </summary>
        /// <param name="Arr">Принятый массив</param>
        /// <returns>Структура Re_Set_AutoDetect</returns>
        public static  explicit operator Re_Set_AutoDetect(byte[] Arr)
        {
            // 5-byte reply: command, address, status, CRC.
            Re_Set_AutoDetect t = new Re_Set_AutoDetect();
            t.CMD = Arr[0];
            t.Adr = Arr[1];
            t.Status = Arr[2];
            t.CRC = Arr[3];
            t.CRC |= (ushort)(Arr[4] << 8);
            return t;
        }
        /// <summary>
        /// Проверка контрольной суммы
        /// </summary>
        /// <returns></returns>
        public bool Check_CRC()
        {
            return global::CRC.CRC16.Check_CRC16((byte[])this, CRC);
        }
    }

    /// <summary>
    /// Структура запроса сброса датчика
    /// </summary>
    public struct DetectorReset
    {
        /// <summary>
        /// Команда
        /// </summary>
        private byte CMD;
        /// <summary>
        /// КС
        /// </summary>
        public ushort CRC;
        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="x">неважный параметр</param>
        public DetectorReset(int x)
        {
            // This frame has no address byte: three bytes, command then CRC.
            CMD = 0x55;
            CRC = 0;
            CRC = global::CRC.CRC16.Crc16((byte[])this);
        }

        public static implicit operator byte[](DetectorReset c)
        {
            byte[] t = new byte[] { c.CMD, (byte)(c.CRC & 0xFF), (byte)((c.CRC >> 8) & 0xFF) };
            return t;
        }
    }
    /// <summary>
    /// Структура ответа на запрос сброса датчика
    /// </summary>
    public struct Re_DetectorReset
    {
        /// <summary>
        /// Команда
        /// </summary>
        private byte CMD;
        /// <summary>
        /// Байт статуса
        /// </summary>
        public byte Status;
        /// <summary>
        /// КС
        /// </summary>
        public ushort CRC;

        public static explicit operator byte[](Re_DetectorReset c)
        {
            byte[] t = new byte[] { c.CMD, c.Status, (byte)(c.CRC & 0xFF), (byte)((c.CRC >> 8) & 0xFF) };
            return t;
        }
        /// <summary>
        /// Преобразование принятого массива в структуру
        /// </summary>
        /// <param name="Arr">Принятый массив</param>
        /// <returns>Структура Re_DetectorReset</returns>
        public static explicit operator Re_DetectorReset(byte[] Arr)
        {
            // 4-byte reply with no address byte: command, status, CRC.
            Re_DetectorReset t = new Re_DetectorReset();
            t.CMD = Arr[0];
            t.Status = Arr[1];
            t.CRC = Arr[2];
            t.CRC |= (ushort)(Arr[3] << 8);

            return t;
        }
        /// <summary>
        /// Проверка контрольной суммы
        /// </summary>
        /// <returns></returns>
        public bool Check_CRC()
        {
            return global::CRC.CRC16.Check_CRC16((byte[])this, CRC);
        }
    }

    /// <summary>
    /// Устанавливает значения выходов Out1 и Out2
    /// </summary>
    public struct Write_OutPort
    {
        /// <summary>
        /// Байт команды
        /// </summary>
        public byte CMD;
        /// <summary>
        /// Адрес устройства
        /// </summary>
        public byte Adr;
        /// <summary>
        /// маска вывода
        /// </summary>
        public byte Port_mask;
        /// <summary>
        /// КС
        /// </summary>
        public ushort CRC;
        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="_Adr">Адрес передачи</param>
        /// <param name="_Port_mask">маска вывода</param>
        public Write_OutPort(byte _Adr, byte _Port_mask)
        {
            CMD = 0x5A;
            Adr = _Adr;
            Port_mask = _Port_mask;
            CRC = 0;
            CRC = global::CRC.CRC16.Crc16((byte[])this);
        }
        /// <summary>
        /// Преобразование структуру в массив байтов
        /// </summary>
        /// <param name="c">Структура Write_OutPort</param>
        public static implicit operator byte[](Write_OutPort c)
        {
            // 5-byte frame: command, address, port mask, CRC.
            byte[] t = new byte[] { c.CMD, c.Adr, c.Port_mask, (byte)(c.CRC & 0xFF), (byte)((c.CRC >> 8) & 0xFF) };
            return t;
        }
    }
    /// <summary>
    /// ответ на запись выходов Out1 и Out2
    /// </summary>
    public struct Re_Write_OutPort
    {
        /// <summary>
        /// Байт команды
        /// </summary>
        private byte CMD;
        /// <summary>
        /// Адрес устройства
        /// </summary>
        public byte Adr;
        /// <summary>
        /// Байт статуса
        /// </summary>
        public byte Status;
        /// <summary>
        /// КС
        /// </summary>
        public ushort CRC;

        /// <summary>
        /// Преобразование структуру в массив байтов
        /// </summary>
        /// <param name="c">Структура Re_Write_OutPort</param>
        public static explicit operator byte[](Re_Write_OutPort c)
        {
            byte[] t = new byte[] { c.CMD, c.Adr, c.Status, (byte)(c.CRC & 0xFF), (byte)((c.CRC >> 8) & 0xFF) };
            return t;
        }

        /// <summary>
        /// Преобразование массива байт в структуру ответа
        /// </summary>
        /// <param name="Arr">массив байтов</param>
        public static explicit operator Re_Write_OutPort(byte[] Arr)
        {
            // 5-byte reply. Shorter arrays throw.
            Re_Write_OutPort t = new Re_Write_OutPort();
            t.CMD = Arr[0];
            t.Adr = Arr[1];
            t.Status = Arr[2];
            t.CRC = Arr[3];
            t.CRC |= (ushort)(Arr[4] << 8);
            return t;
        }
        /// <summary>
        /// Проверка контрольной суммы
        /// </summary>
        /// <returns></returns>
        public bool Check_CRC()
        {
            return global::CRC.CRC16.Check_CRC16((byte[])this, CRC);
        }
    }

    /// <summary>
    /// Команда чтения версии УСО
    /// </summary>
    public struct Get_Version
    {
        /// <summary>
        /// Байт команды
        /// </summary>
        private byte CMD;
        /// <summary>
        /// КС
        /// </summary>
        public ushort CRC;
        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="x">неважный параметр</param>
        public Get_Version(int x)
        {
            // No address byte, so the frame is three bytes: command then CRC.
            CMD = 0x60;
            CRC = 0;
            CRC = global::CRC.CRC16.Crc16((byte[])this);
        }
        /// <summary>
        /// Преобразование структуру в массив байтов
        /// </summary>
        /// <param name="c">Структура Get_Version</param>
        public static implicit operator byte[](Get_Version c)
        {
            byte[] t = new byte[] { c.CMD, (byte)(c.CRC & 0xFF), (byte)((c.CRC >> 8) & 0xFF) };
            return t;
        }
    }
    /// <summary>
    /// Ответ на команду чтения версии УСО
    /// </summary>
    public struct Re_Get_Version
    {
        /// <summary>
        /// Байт команды
        /// </summary>
        public byte CMD;
        /// <summary>
        /// Системный номер ПО (H)
        /// </summary>
        public byte ID1;
        /// <summary>
        /// Версия ПО (L)
        /// </summary>
        public byte ID2;
        /// <summary>
        /// Ревизия ПО
        /// </summary>
        public byte ID3;
        /// <summary>
        /// Метка ревизии
        /// </summary>
        public byte ID4;
        /// <summary>
        /// КС
        /// </summary>
        public ushort CRC;

        /// <summary>
        /// Преобразование структуру в массив байтов
        /// </summary>
        /// <param name="c">Структура Re_Get_Version</param>
        public static explicit operator byte[](Re_Get_Version c)
        {
            byte[] t = new byte[] { c.CMD, c.ID1, c.ID2, c.ID3, c.ID4, (byte)(c.CRC & 0xFF), (byte)((c.CRC >> 8) & 0xFF) };
            return t;
        }

        /// <summary>
        /// Преобразование массива байт в структуру ответа
        /// </summary>
        /// <param name="Arr">массив байтов</param>
        public static  explicit operator Re_Get_Version(byte[] Arr)
        {
            // t is declared without new, so every field must be assigned below before it is
            // returned. A field added to the struct must also be set here, or the code does not
            // compile.
            Re_Get_Version t;
            // Needs at least 7 bytes. Extra bytes are ignored.
            t.CMD = Arr[0];
            t.ID1 = Arr[1];
            t.ID2 = Arr[2];
            t.ID3 = Arr[3];
            t.ID4 = Arr[4];
            t.CRC = Arr[5];
            t.CRC |= (ushort)(Arr[6] << 8);
            return t;
        }
        /// <summary>
        /// Проверка контрольной суммы
        /// </summary>
        /// <returns></returns>
        public bool Check_CRC()
        {
            return global::CRC.CRC16.Check_CRC16((byte[])this, CRC);
        }
    }

    /// <summary>
    /// Структура передачи данных V2.0
    /// </summary>
    public struct IXBENEX_Map_Write
    {
        /// <summary>
        /// Байт команды
        /// </summary>
        private byte CMD;
        /// <summary>
        /// Количество байт данных
        /// </summary>
        public byte Size;
        /// <summary>
        /// Массив данных
        /// </summary>
        public byte[] Data;
        /// <summary>
        /// КС
        /// </summary>
        public ushort CRC;
        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="_data">Данные для передачи</param>
        public IXBENEX_Map_Write(byte[] _data)
        {
            CMD = 0x61;
            // Size is the byte cast of the length. Above 255 it wraps (260 gives 4) while Data
            // keeps every byte; only the first Size bytes are serialized and fed to the CRC.
            Size = (byte)_data.Length;
            Data = new byte[_data.Length];
            for (int i = 0; i < _data.Length; i++)
            {
                Data[i] = _data[i];
            }
            // CRC is zeroed before Update_CRC, so the frame it serializes carries zero CRC bytes.
            CRC = 0;
            Update_CRC();
        }

        /// <summary>
        /// Преобразование структуру в массив байтов
        /// </summary>
        /// <param name="c">Структура IXBENEX_Map_Write</param>
        public static implicit operator byte[](IXBENEX_Map_Write c)
        {
            // Size + 4 bytes: command, size, data, CRC. Data must hold at least Size bytes.
            byte[] t = new byte[c.Size + 4];
            int i = 0;
            t[i++] = c.CMD;
            t[i++] = c.Size;
            for(int k =0; k < c.Size;k++)
            {
                t[i++] = c.Data[k];
            }
            t[i++] = (byte)(c.CRC & 0xFF);
            t[i++] = (byte)((c.CRC >> 8) & 0xFF);
            return t;
        }

        /// <summary>
        /// Обновление контрольной суммы
        /// </summary>
        public void Update_CRC()
        {
            // The frame passed to Crc16 includes the CRC field's current value, which is zero only
            // on the call from the constructor.
            CRC = global::CRC.CRC16.Crc16((byte[])this);
        }
    }
    /// <summary>
    /// Ответ записи структуры IXBENEX_Map_Write
    /// </summary>
    public struct Re_IXBENEX_Map_Write
    {
        /// <summary>
        /// Байт команды
        /// </summary>
        private byte CMD;
        /// <summary>
        /// Байт статуса
        /// </summary>
        public byte Status;
        /// <summary>
        /// КС
        /// </summary>
        public ushort CRC;

        /// <summary>
        /// Преобразование структуру в массив байтов
        /// </summary>
        /// <param name="c">Структура Re_IXBENEX_Map_Write</param>
        public static explicit operator byte[](Re_IXBENEX_Map_Write c)
        {
            byte[] t = new byte[] { c.CMD, c.Status, (byte)(c.CRC & 0xFF), (byte)((c.CRC >> 8) & 0xFF) };
            return t;
        }

        /// <summary>
        /// Преобразование массива байт в структуру ответа
        /// </summary>
        /// <param name="Arr">массив байтов</param>
        public static explicit operator Re_IXBENEX_Map_Write(byte[] Arr)
        {
            // t is declared without new, so each field must be assigned before return. A new field
            // also has to be set here.
            Re_IXBENEX_Map_Write t;
            t.CMD = Arr[0];
            t.Status = Arr[1];
            t.CRC = Arr[2];
            t.CRC |= (ushort)(Arr[3] << 8);
            return t;
        }
        /// <summary>
        /// Проверка контрольной суммы
        /// </summary>
        /// <returns></returns>
        public bool Check_CRC()
        {
            return global::CRC.CRC16.Check_CRC16((byte[])this, CRC);
        }
    }

    /// <summary>
    /// Структура запроса данных от датчка
    /// </summary>
    public struct IXBENEX_Map_Read
    {
        /// <summary>
        /// Байт команды
        /// </summary>
        private byte CMD;
        /// <summary>
        /// Количество байт данных
        /// </summary>
        public byte Size;
        /// <summary>
        /// КС
        /// </summary>
        public ushort CRC;
        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="_Size"> Кол-во байт для чтения</param>
        public IXBENEX_Map_Read(int _Size)
        {
            CMD = 0x62;
            // The cast wraps: 256 gives 0.
            Size = (byte)_Size;
            CRC = 0;
            CRC = global::CRC.CRC16.Crc16((byte[])this);
        }
        /// <summary>
        /// Преобразование структуру в массив байтов
        /// </summary>
        /// <param name="c">Структура IXBENEX_Map_Read</param>
        public static implicit operator byte[](IXBENEX_Map_Read c)
        {
            // 4-byte request: command, byte count, CRC.
            byte[] t = new byte[] { c.CMD, c.Size, (byte)(c.CRC & 0xFF), (byte)((c.CRC >> 8) & 0xFF) };
            return t;
        }

        /// <summary>
        /// Обновление контрольной суммы
        /// </summary>
        public void Update_CRC()
        {
            CRC = global::CRC.CRC16.Crc16((byte[])this);
        }
    }
    /// <summary>
    /// Ответ на запрос структуры IXBENEX_Map_Read
    /// </summary>
    public struct Re_IXBENEX_Map_Read
    {
        /// <summary>
        /// Байт команды
        /// </summary>
        private byte CMD;
        /// <summary>
        /// Количество байт данных
        /// </summary>
        public byte Size;
        /// <summary>
        /// Массив данных
        /// </summary>
        public byte[] Data;
        /// <summary>
        /// Байт статуса
        /// </summary>
        public byte Status;
        /// <summary>
        /// КС
        /// </summary>
        public ushort CRC;

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="Size">размер массива данных</param>
        public Re_IXBENEX_Map_Read(int Size)
        {
            CMD = 0;
            // Size here is the parameter. Data gets its full length, while the field stores its
            // byte cast.
            this.Size = (byte)Size;
            Data = new byte[Size];
            CRC = 0;
            Status = 0;
        }
        /// <summary>
        /// Преобразование структуру в массив байтов
        /// </summary>
        /// <param name="c">Структура Re_IXBENEX_Map_Read</param>
        public static explicit operator byte[](Re_IXBENEX_Map_Read c)
        {
            // Five framing bytes: command, size, status, two CRC. The length follows Data.Length,
            // not Size.
            byte[] t = new byte[c.Data.Length + 5];
            int i = 0;
            t[i++] = c.CMD;
            t[i++] = c.Size;
            for (int k = 0; k < c.Data.Length; k++)
            {
                t[i++] = c.Data[k];
            }
            t[i++] = c.Status;
            t[i++] = (byte)(c.CRC & 0xFF);
            t[i++] = (byte)((c.CRC >> 8) & 0xFF);
            return t;
        }

        /// <summary>
        /// Преобразование массива байт в структуру ответа
        /// </summary>
        /// <param name="Arr">массив байтов</param>
        public static explicit operator Re_IXBENEX_Map_Read(byte[] Arr)
        {
            // The data length comes from the array length, not the received Size byte: a 12-byte
            // reply gives 7 data bytes. Under 5 bytes, array creation throws OverflowException.
            Re_IXBENEX_Map_Read t = new Re_IXBENEX_Map_Read(Arr.Length - 5);
            int i = 0;
            t.CMD = Arr[i++];
            t.Size = Arr[i++];
            for (int k = 0; k < Arr.Length - 5; k++)
            {
                t.Data[k] = Arr[i++];
            }
            t.Status = Arr[i++];
            t.CRC = Arr[i++];
            t.CRC |= (ushort)(Arr[i++] << 8);
            return t;
        }
        /// <summary>
        /// Проверка контрольной суммы
        /// </summary>
        /// <returns></returns>
        public bool Check_CRC()
        {
            return global::CRC.CRC16.Check_CRC16((byte[])this, CRC);
        }
    }

}
