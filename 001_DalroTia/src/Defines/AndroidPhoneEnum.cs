namespace DalroTia.Defines
{
    /// <summary>
    /// Phone makers with their own permission steps, named as the lower-cased manufacturer; the
    /// value is the phone id sent for the permission configuration.
    /// </summary>
    public enum AndroidPhoneEnum
    {
        samsung = 1,
        xiaomi = 2,
        huawei = 3,
        oppo = 4,
        vivo = 5,
        oneplus = 6
    }
}
