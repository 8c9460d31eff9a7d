namespace MILETEC.Model
{
    /// <summary>
    /// 电流传感器类型
    /// The numbers are the device codes sent with SetCurrentType and stored in
    /// ParameterData.CurrentSensorType. They are not in order of range: 200U is 3, after 50U.
    /// </summary>
    public enum CurrentSensorType:int
    {
        Sensor150U = 0,//电流计型号150U
        Sensor100U = 1,//电流计型号100U
        Sensor50U = 2,//电流计型号50U
        Sensor200U = 3,//电流计型号200U
        Sensor300A = 4,//电流计型号300A
        Sensor400A = 5,//电流计型号400A
        Sensor500A = 6,//电流计型号500A
    }
}
