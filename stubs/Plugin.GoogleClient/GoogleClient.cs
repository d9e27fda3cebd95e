// Stand-in for Plugin.GoogleClient: the signed-in Google user and a sign-in that returns the account set on the device (none until a test or host sets one).
using System.Threading.Tasks;
using Plugin.GoogleClient.Shared;

namespace Plugin.GoogleClient.Shared
{
    public class GoogleUser
    {
        public string Id { get; set; }

        public string Email { get; set; }

        public string GivenName { get; set; }
    }
}

namespace Plugin.GoogleClient
{
    public static class CrossGoogleClient
    {
        public static DeviceAccountClient Current { get; } = new DeviceAccountClient();
    }

    public class DeviceAccountClient
    {
        // The Google account present on the device; null means none, and sign-in returns null.
        public GoogleUser Account { get; set; }

        public Task<GoogleUser> LoginAsync() => Task.FromResult(Account);
    }
}
