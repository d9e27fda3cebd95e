// Stand-in for Plugin.FacebookClient: a sign-in that returns the Facebook account set on the device (none until a test or host sets one).
using System.Threading.Tasks;

namespace Plugin.FacebookClient
{
    public class FacebookProfile
    {
        public string Id { get; set; }

        public string Email { get; set; }

        public string FirstName { get; set; }
    }

    public static class CrossFacebookClient
    {
        public static DeviceAccountClient Current { get; } = new DeviceAccountClient();
    }

    public class DeviceAccountClient
    {
        // The Facebook account present on the device; null means none, and sign-in returns null.
        public FacebookProfile Account { get; set; }

        public Task<FacebookProfile> LoginAsync() => Task.FromResult(Account);
    }
}
