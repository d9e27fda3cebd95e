namespace DalroTia.Interfaces
{
    /// <summary>
    /// Platform side of the child lock: the permissions it needs, the blocking service and the
    /// uninstall; implemented by the Android head.
    /// </summary>
    public interface IBlockApplications
    {
        void RequestOverlayPermession();
        void RequestUsagePermession();
        void RequestDeviceAdminPermission();
        void RequestAccessibilityPermission();
        void RequestRunningBackgroundPermession();
        void RequestBatteryPermession();
        bool CheckAllPermessions();
        void ActionServiceStart();
        void StopServiceRunning();
        void DeletePackage();
    }
}
