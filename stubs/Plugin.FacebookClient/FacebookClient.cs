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

    public interface IFacebookClient
    {
        // The Facebook account present on the device; null means none, and sign-in returns null.
        FacebookProfile Account { get; set; }

        Task<FacebookProfile> LoginAsync();
    }

    public static class CrossFacebookClient
    {
        public static IFacebookClient Current { get; } = new DeviceAccountClient();
    }

    internal class DeviceAccountClient : IFacebookClient
    {
        public FacebookProfile Account { get; set; }

        public Task<FacebookProfile> LoginAsync() => Task.FromResult(Account);
    }
}
