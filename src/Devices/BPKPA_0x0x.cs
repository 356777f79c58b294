/*
 * Turns a DetectorGeneric record into a БПКПА device by copying its identity fields and at most 4
 * stID bytes and 6 EEPROM bytes into arrays of its own. It then sets fixed command types, names
 * and counts. UpdEEPROM and UpdStID both rerun UpdErrors. UpdErrors rebuilds error_main and
 * error_ext from scratch out of the EEPROM[3] enable bits and the stID[1] and stID[2] status bits,
 * so it has to run again after either buffer changes.
 */
using System;


namespace Devices
{
    class BPKPA_0x0x : DetectorGeneric // БПКПА 0x18-0x1B
    {
        /// <summary>
        /// The identity fields come from _data's getters, but stID and EEPROM get new 4- and 6-byte
        /// arrays, so their contents are copies apart from _data's arrays.
        /// </summary>
        public BPKPA_0x0x(DetectorGeneric _data)
        {
            Address = _data.GetAddress();
            Type = _data.GetTypeDevice();
            Revision = _data.GetRevision();
            State = _data.GetState();
            Line = _data.GetLine(false);
            Priznak = _data.GetPriznak(false);
            Status = _data.GetStatus(false);

            EEPROM = new Byte[6];
            stID = new Byte[4];

            // stID

            Byte[] stID_source = _data.GetStID();
            if (stID_source != null)
            {
                // Only the first stID.Length bytes are copied: a 6-byte source keeps bytes 0-3,
                // and a 2-byte source leaves stID[2] and stID[3] at 0.
                for (int i = 0; i < stID_source.Length; i++)
                    if (i < stID.Length)
                        stID[i] = stID_source[i];
            }

            // EEPROM

            Byte[] EEPROM_source = _data.GetEEPROM();
            if (EEPROM_source != null)
            {
                // EEPROM follows the same rule with 6 bytes, and a null source leaves all six at
                // 0, which turns off every EEPROM[3] gate in UpdErrors.
                for (int i = 0; i < EEPROM_source.Length; i++)
                    if (i < EEPROM.Length)
                        EEPROM[i] = EEPROM_source[i];
            }

            // параметры

            fragment_type = Enums.Fragment_Type.FRAGMENT_BPKPA_0x0x;

            write_eeprom_type = Enums.EEPROM_cmd.WRITE_EEPROM_6_CRC;
            read_eeprom_type = Enums.EEPROM_cmd.READ_EEPROM_6;
            read_id_type = Enums.StID_cmd.READ_STID_4;

            name_full = "БПКПА";
            name_small = "БПКПА";
            name = "БП";

            buttons = 26;
            address_range = 3;

        }


        public void UpdEEPROM()
        {
            UpdErrors();
            GetDiagnosticData();
        }

        public void UpdStID()
        {
            if (stID != null)
            {
                UpdErrors();
                GetDiagnosticData();
            }
        }

        /// <summary>
        /// Both error words are cleared first, so each call reflects only the current buffers.
        /// Codes for a field value of 0 go to aux_old_error and are merged only after the st_Normal
        /// check.
        /// </summary>
        public void UpdErrors()
        {
            if (stID == null) return;

            error_main = 0;
            error_ext = 0;

            int aux_old_error = 0;

            if (EEPROM != null)
            {
                // IDLED
                if (((EEPROM[3] >> 6) & 1) != 0)
                {
                    // This block is gated by EEPROM[3] bit 6. stID[2] bits 4-5 values 1, 2 and 3
                    // set error_ext bits 4, 3 and 2, and 0 sets aux bit 1; for example, stID[2] =
                    // 0x20 gives 2 and sets bit 3. The & 3 mask means the default arm is never
                    // reached.
                    switch ((stID[2] >> 4) & 3)
                    {
                        case 0: aux_old_error |= 1 << 1; break;
                        case 1: error_ext |= 1 << 4; break;
                        case 2: error_ext |= 1 << 3; break;
                        case 3: error_ext |= 1 << 2; break;
                        default: error_ext |= 1 << 4; break;
                    }

                    if (((stID[2] >> 2) & 1) != 0) error_ext |= 1 << 0;
                }

                // OUTLED
                if (((EEPROM[3] >> 7) & 1) != 0)
                {
                    // This block is gated by EEPROM[3] bit 7. stID[2] bits 6-7 map 1, 2 and 3 to
                    // bits 9, 8 and 7 and map 0 to aux bit 6; stID[2] bit 3 then adds bit 5.
                    switch ((stID[2] >> 6) & 3)
                    {
                        case 0: aux_old_error |= 1 << 6; break;
                        case 1: error_ext |= 1 << 9; break;
                        case 2: error_ext |= 1 << 8; break;
                        case 3: error_ext |= 1 << 7; break;
                        default: error_ext |= 1 << 9; break;
                    }

                    if (((stID[2] >> 3) & 1) != 0) error_ext |= 1 << 5;
                }

                // драйверы
                if (((stID[1] >> 2) & 1) != 0) error_ext |= 1 << 14;
                // Together with the line above, stID[1] bits 2, 3, 6 and 7 set error_ext bits
                // 14-17, with no EEPROM gate.
                if (((stID[1] >> 3) & 1) != 0) error_ext |= 1 << 15;
                if (((stID[1] >> 6) & 1) != 0) error_ext |= 1 << 16;
                if (((stID[1] >> 7) & 1) != 0) error_ext |= 1 << 17;


                // низкое напряжение
                switch (stID[2] & 3)
                {
                    // stID[2] bits 0-1 have no gate, so whenever both are 0, error_ext ends with
                    // bit 13 after the merge.
                    case 0: aux_old_error |= 1 << 13; break;
                    case 1: error_ext |= 1 << 12; break;
                    case 2: error_ext |= 1 << 11; break;
                    case 3: error_ext |= 1 << 10; break;
                    default: error_ext |= 1 << 12; break;
                }
            }

            // This is tested before the merge, so bit 4 comes only from nonzero-field codes and
            // stID[1] bits, and only in st_Normal.
            if (State == Enums.StateDevice.st_Normal && error_ext != 0) error_main |= 1 << 4;

            error_ext |= aux_old_error;

            // Bit 7 is tested after the merge, so aux bits count too. For example, with EEPROM all
            // 0 and stID[2] = 0, error_ext is 1 << 13, and error_main gets bit 7 but not bit 4.
            if (stID.Length > 1)
            {
                // сброс в свежий, без аварии
                error_main |= (((stID[1] >> 4) & 1) != 0) ? 1 << 2 : 0;

                // расход
                error_main |= (((stID[1] >> 5) & 1) != 0) ? 1 << 3 : 0;

                // управление
                error_main |= (error_ext != 0) ? 1 << 7 : 0;
            }
        }


        void GetDiagnosticData()
        {

        }

    }
}
