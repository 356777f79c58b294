/*
 * Builds request frames for a bootloader protocol and decodes its replies, all as plain byte
 * arrays. Each request is a header byte, a 16-bit size sent low byte first, a command byte, an
 * optional payload and a CRC sent low byte first. The size counts the command byte plus payload,
 * and the CRC comes from CRC16.Crc16_BSL over the command and payload only. Each reply carries one
 * extra leading byte before its header and is decoded by an explicit cast from a byte array at
 * fixed offsets.
 */
using CRC;
using System.Collections.Generic;
using System.Linq;

namespace TallaTix
{
    public struct Get_bsl_tx_bsl_version
    {
        byte header;
        byte cmd;
        public ushort size;
        public ushort CRC;

        public static implicit operator byte[](Get_bsl_tx_bsl_version c)
        {
            // Six bytes in wire order; with size 1 the size bytes are 0x01, 0x00.
            return new byte[] { c.header, (byte)(c.size & 0xFF), (byte)((c.size >> 8) & 0xFF), c.cmd, (byte)(c.CRC & 0xFF), (byte)((c.CRC >> 8) & 0xFF) };
        }

        /// <summary>
        /// The int argument is ignored. A default value of this struct has zero header and command
        /// bytes, so requests have to come through this constructor.
        /// </summary>
        public Get_bsl_tx_bsl_version(int i)
        {
            header = 0x80;
            cmd = 0x19;
            // A size of 1 counts only the command byte, because this request has no payload.
            size = 0x0001;
            CRC = 0;
            // Header and size are not passed to the CRC routine here, only the command byte.
            CRC = CRC16.Crc16_BSL(cmd);
        }
    }

    public struct Re_Get_bsl_tx_bsl_version
    {
        byte ack;
        byte header;
        public ushort size;
        public byte cmd;
        public byte Vendor, CI, API, PI;
        public ushort CRC;

        public static explicit operator byte[](Re_Get_bsl_tx_bsl_version c)
        {
            return new byte[] { c.ack, c.header, (byte)(c.size & 0xFF), (byte)((c.size >> 8) & 0xFF), c.cmd, c.Vendor, c.CI, c.API, c.PI, (byte)(c.CRC & 0xFF), (byte)((c.CRC >> 8) & 0xFF) };
        }

        /// <summary>
        /// Reads exactly 11 bytes at fixed positions, so a shorter array throws
        /// IndexOutOfRangeException; bytes after index 10 are ignored.
        /// </summary>
        public static explicit operator Re_Get_bsl_tx_bsl_version(byte[] Arr)
        {
            Re_Get_bsl_tx_bsl_version c = new Re_Get_bsl_tx_bsl_version(0);
            c.ack = Arr[0];
            c.header = Arr[1];
            // Little-endian: Arr[2]=0x05 and Arr[3]=0x00 give size 5.
            c.size = (ushort)(Arr[2] | ((ushort)Arr[3] << 8));
            c.cmd = Arr[4];
            c.Vendor = Arr[5];
            c.CI = Arr[6];
            c.API = Arr[7];
            c.PI = Arr[8];
            c.CRC = Arr[9];
            c.CRC |= (ushort)(Arr[10] << 8);
            return c;
        }

        public Re_Get_bsl_tx_bsl_version(int tmp)
        {
            ack = 0;
            header = 0;
            size = 0;
            cmd = 0;
            Vendor = 0; CI = 0; API = 0; PI = 0;
            CRC = 0;
        }
    }

    public struct Get_bsl_reboot_reset
    {
        byte header;
        byte cmd;
        public ushort size;
        public ushort CRC;

        public static implicit operator byte[](Get_bsl_reboot_reset c)
        {
            return new byte[] { c.header, (byte)(c.size & 0xFF), (byte)((c.size >> 8) & 0xFF), c.cmd, (byte)(c.CRC & 0xFF), (byte)((c.CRC >> 8) & 0xFF) };
        }

        public Get_bsl_reboot_reset(int i)
        {
            header = 0x80;
            cmd = 0x25;
            size = 0x0001;
            CRC = 0;
            CRC = CRC16.Crc16_BSL(cmd);
        }
    }

    public struct Get_bsl_rx_data_block_secure
    {
        byte header;
        byte cmd;
        public ushort size;
        public List<byte> data;
        public ushort CRC;

        public static implicit operator byte[](Get_bsl_rx_data_block_secure c)
        {
            List<byte> temp = new List<byte>();
            temp.Add(c.header);
            temp.Add((byte)(c.size & 0xFF));
            temp.Add((byte)((c.size >> 8) & 0xFF));
            temp.Add(c.cmd);
            // Emits size-1 payload bytes, which equals data.Count when the constructor set size.
            // If data is later swapped for a shorter list, the List indexer throws
            // ArgumentOutOfRangeException.
            for(int i = 0; i<(c.size-1); i++)
            {
                temp.Add(c.data[i]);
            }
            temp.Add((byte)(c.CRC & 0xFF));
            temp.Add((byte)((c.CRC >> 8) & 0xFF));
            return temp.ToArray();
        }

        public Get_bsl_rx_data_block_secure(List<byte> _data)
        {
            header = 0x80;
            cmd = 0x30;
            // One is added for the command byte: 256 payload bytes give size 257 (0x0101), sent as
            // 0x01, 0x01. More than 65534 payload bytes wrap in the ushort cast in an unchecked
            // context.
            size = (ushort)(_data.Count + 1);
            // Keeps the caller's list by reference. Later edits to it change the serialized
            // payload but not the CRC already computed below.
            data = _data;
            CRC = 0;
            CRC = CRC16.Crc16_BSL(cmd, data);
        }
    }

    public struct Re_Get_bsl_rx_data_block_secure
    {
        byte ack;
        byte header;
        public ushort size;
        public byte cmd;
        public byte msg;
        public ushort CRC;

        public static explicit operator byte[] (Re_Get_bsl_rx_data_block_secure c)
        {
            return new byte[] { c.ack, c.header, (byte)(c.size & 0xFF), (byte)((c.size >> 8) & 0xFF), c.cmd, c.msg, (byte)(c.CRC & 0xFF), (byte)((c.CRC >> 8) & 0xFF) };
        }

        public static explicit operator Re_Get_bsl_rx_data_block_secure(byte[] Arr)
        {
            // The value passed to the constructor is ignored, since every field is overwritten
            // from the array. Eight bytes are read.
            Re_Get_bsl_rx_data_block_secure c = new Re_Get_bsl_rx_data_block_secure(Arr[2] | ((ushort)Arr[3] << 8));
            c.ack = Arr[0];
            c.header = Arr[1];
            c.size = (ushort)(Arr[2] | ((ushort)Arr[3] << 8));
            c.cmd = Arr[4];
            c.msg = Arr[5];
            c.CRC = Arr[6];
            c.CRC |= (ushort)(Arr[7] << 8);
            return c;
        }

        public Re_Get_bsl_rx_data_block_secure(int x)
        {
            ack = 0;
            header = 0;
            size = 0;
            cmd = 0;
            msg = 0;
            CRC = 0;
        }
    }
}
