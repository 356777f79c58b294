namespace WelleMex
{
    /// <summary>
    /// Базовый класс порта LSL; карта топологии - массив DeviceTopologyINFO
    /// </summary>
    public class LSL_Types
    {
    }
}
