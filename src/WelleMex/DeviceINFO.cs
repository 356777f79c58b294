namespace WelleMex
{
    public struct DeviceINFO
    {
        public int DeviceIDbtn;  //номер устройства на модуле
        public int DeviceError;
        public byte DeviceID0;   //id устройства в сети управления
        public byte DeviceID1;

        public Enums.StateDevice DeviceState;
        public bool DeviceEnable;
        public bool DeviceAlarmEnable;
        public int DeviceLine;   // 0 - внутренний. 1-3 - внешние интерфейсы
        public int DevicePriznak;// 0-нет вообще, мертвое, 1 - МСКП, 2- МСПТ, 3 - МСДА
        public int DeviceStatus; // 0-норм, 1-пожар, 2- внимание, 3 -тревога нч, 4- внимание, 5- неисправность

        /// <summary>
        /// The parameter is unused; this constructor sets defaults that default(DeviceINFO) would
        /// not, notably DeviceAlarmEnable true and state st_Normal.
        /// </summary>
        public DeviceINFO(int tmp)
        {
            DeviceIDbtn = 0;
            DeviceError = 0;
            DeviceID0 = 0;
            DeviceID1 = 0;
            DeviceState = Enums.StateDevice.st_Normal;
            DeviceEnable = false;
            DeviceAlarmEnable = true;
            DeviceLine = 0;
            DevicePriznak = 0;
            DeviceStatus = 0;
        }

    }
}
