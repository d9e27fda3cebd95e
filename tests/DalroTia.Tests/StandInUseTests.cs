using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DalroTia.Utils;
using DalroTia.Views;
using DalroTia.Views.BottomPopup;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xunit;

using static DalroTia.Tests.AppHost;

namespace DalroTia.Tests
{
    public class StandInUseTests
    {
        [Fact]
        public async Task NavigateToPopupPageSkipsTheTypeOnTopButStacksAnotherType()
        {
            AppHost.FreshInstall();
            AppHost.Launch();
            var viewModel = new BaseViewModel();
            var loading = new LoadingPagePopup();

            await viewModel.NavigateToPopupPage(loading);
            await viewModel.NavigateToPopupPage(new LoadingPagePopup());
            Assert.Same(loading, Assert.Single(Popups));

            var message = new SingleButtonPopup { BindingContext = viewModel };
            await viewModel.NavigateToPopupPage(message);
            Assert.Equal(new PopupPage[] { loading, message }, Popups);
        }

        [Fact]
        public async Task ClosePopUpAsyncEmptiesThePopupStack()
        {
            AppHost.FreshInstall();
            AppHost.Launch();
            var viewModel = new BaseViewModel();
            await viewModel.NavigateToPopupPage(new LoadingPagePopup());
            await viewModel.NavigateToPopupPage(new SingleButtonPopup { BindingContext = viewModel });

            await viewModel.ClosePopUpAsync();

            Assert.Empty(Popups);
        }

        [Fact]
        public void SettingsAreReadBackFromTheirDataFolderAsAfterARestart()
        {
            AppHost.FreshInstall();
            var firstInstall = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
            Settings._codeIdParentKey = 7;
            Settings._ModeApp = "Auto";

            // The store reads its file on every read, as a restarted app would.
            Assert.Equal(7, Settings._codeIdParentKey);
            Assert.Equal("Auto", Settings._ModeApp);

            AppHost.FreshInstall();
            Assert.Equal(0, Settings._codeIdParentKey);
            Assert.Equal(string.Empty, Settings._ModeApp);

            Environment.SetEnvironmentVariable("XDG_DATA_HOME", firstInstall);
            Assert.Equal(7, Settings._codeIdParentKey);
            Assert.Equal("Auto", Settings._ModeApp);
        }
    }
}
