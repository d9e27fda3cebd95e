// Stand-in for Xamarin.Essentials: runtime permissions, remembered per permission; a request is answered with RequestAnswer.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public enum PermissionStatus
    {
        Unknown,
        Denied,
        Granted
    }

    public static class Permissions
    {
        static readonly Dictionary<Type, PermissionStatus> statuses = new Dictionary<Type, PermissionStatus>();

        // What the user answers to a permission request; a test may change it.
        public static PermissionStatus RequestAnswer { get; set; } = PermissionStatus.Granted;

        public static Task<PermissionStatus> CheckStatusAsync<TPermission>() where TPermission : BasePermission, new()
        {
            lock (statuses)
                return Task.FromResult(statuses.TryGetValue(typeof(TPermission), out var status) ? status : PermissionStatus.Unknown);
        }

        public static Task<PermissionStatus> RequestAsync<TPermission>() where TPermission : BasePermission, new()
        {
            lock (statuses)
            {
                if (!statuses.TryGetValue(typeof(TPermission), out var status) || status != PermissionStatus.Granted)
                    statuses[typeof(TPermission)] = status = RequestAnswer;
                return Task.FromResult(status);
            }
        }

        // Forgets every answer, as a fresh install of the app would.
        public static void Reset()
        {
            lock (statuses)
                statuses.Clear();
        }

        public abstract class BasePermission
        {
        }

        public class Camera : BasePermission
        {
        }

        public class StorageWrite : BasePermission
        {
        }
    }
}
