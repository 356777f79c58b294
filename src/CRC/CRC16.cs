/*
 * Computes the two 16-bit frame checksums. Both start from 0xFFFF, process bits one at a time and
 * apply no final XOR. The line CRC is reflected and uses 0xA001; the bootloader CRC goes most
 * significant bit first with 0x1021.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace CRC
{
    /// <summary>
    /// Контрольные суммы кадров: линия - CRC-16/MODBUS (младший байт первым),
    /// загрузчик BSL - CRC-16/CCITT-FALSE по команде и данным
    /// </summary>
    public static class CRC16
    {
        // Кадр уже содержит два байта места под CRC в конце - они не считаются
        public static ushort Crc16(byte[] data)
        {
            // The array must have at least two bytes. With one byte or none the length is
            // negative, the loop never runs, and the result is 0xFFFF.
            return Crc16(data, 0, data.Length - 2);
        }

        public static ushort Crc16(byte[] data, int offset, int length)
        {
            ushort crc = 0xFFFF;
            for (int i = offset; i < offset + length; i++)
            {
                crc ^= data[i];
                for (int j = 0; j < 8; j++)
                    crc = (crc & 1) != 0 ? (ushort)((crc >> 1) ^ 0xA001) : (ushort)(crc >> 1);
            }
            return crc;
        }

        public static bool Check_CRC16(byte[] data, ushort crc)
        {
            return Crc16(data) == crc;
        }

        public static bool Check_CRC16(byte[] data, int offset, int length, ushort crc)
        {
            return Crc16(data, offset, length) == crc;
        }

        public static ushort Crc16_BSL(byte cmd)
        {
            return Crc16_BSL(cmd, new List<byte>());
        }

        public static ushort Crc16_BSL(byte cmd, List<byte> data)
        {
            ushort crc = 0xFFFF;
            // The command byte is hashed before the data, so Crc16_BSL(cmd) equals Crc16_BSL(cmd,
            // empty list).
            foreach (byte b in new[] { cmd }.Concat(data))
            {
                crc ^= (ushort)(b << 8);
                for (int j = 0; j < 8; j++)
                    crc = (crc & 0x8000) != 0 ? (ushort)((crc << 1) ^ 0x1021) : (ushort)(crc << 1);
            }
            return crc;
        }
    }
}
