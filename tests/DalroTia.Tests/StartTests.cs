using DalroTia.Utils;
using DalroTia.Views;
using Xunit;

namespace DalroTia.Tests
{
    /// <summary>
    /// Launch picks the first page from the saved ids and the permissions.
    /// </summary>
    public class StartTests
    {
        [Fact]
        public void N1_FreshInstallOpensTheRoleChoice()
        {
            AppHost.FreshInstall();
            Assert.IsType<ParentChildChoicePage>(AppHost.Launch());
        }

        [Fact]
        public void N1_LoggedParentOpensTheParentHome()
        {
            AppHost.FreshInstall();
            Settings._codeIdParentKey = 7;
            Assert.IsType<PHomePage>(AppHost.Launch());
        }

        [Fact]
        public void N1_LinkedChildWithoutPermissionsOpensThePermissionStart()
        {
            AppHost.FreshInstall();
            // With both a parent id and a child id stored, the child id decides, and missing
            // permissions open the permission start before any home.
            Settings._codeIdParentKey = 7;
            Settings._childIdKey = 3;
            Assert.IsType<PermissionStartPage>(AppHost.Launch());
        }
    
        [Fact]
        public void N1_LinkedChildWithAllPermissionsOpensTheChildHomeInAChildSession()
        {
            AppHost.FreshInstall();
            Settings._childIdKey = 3;
            AppHost.GrantAllPermissions();
            Assert.IsType<CHomeMainPage>(AppHost.Launch());
            // Launch also marks the session as the child's.
            Assert.True(Settings._IsChildSession);
        }
    }
}
