using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using DalroTia.Models;
using DalroTia.Services;
using DalroTia.Utils;
using DalroTia.ViewModels;
using DalroTia.Views;
using DalroTia.Views.BottomPopup;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xunit;

using static DalroTia.Tests.AppHost;

namespace DalroTia.Tests
{
    /// <summary>The parent home and the management of children (jobs B1–B10), run from the home page as a parent taps it.</summary>
    public class ParentHomeTests
    {
        #region Helpers
        /// <summary>
        /// Exceptions from the condition count as not yet, so a lookup in a half-built tree is
        /// simply retried; polls every 20 ms for up to 10 s.
        /// </summary>
        static void Until(Func<bool> condition, string what)
        {
            var end = DateTime.UtcNow.AddSeconds(10);
            while (true)
            {
                try { if (condition()) return; } catch (Exception) { }
                if (DateTime.UtcNow > end)
                    Assert.Fail("Timed out waiting for " + what);
                Thread.Sleep(20);
            }
        }

        /// <summary>A fresh install with a parent "Nadia" logged in, as the login view model leaves it.</summary>
        static async Task NewParent()
        {
            AppHost.FreshInstall();
            // A new e-mail per test keeps the accounts of tests sharing one server apart.
            var parent = new Parent { FirstName = "Nadia", LastName = "Nadia", Email = Guid.NewGuid().ToString("N") + "@exemple.fr", Password = "Secret12", PinCode = "0000" };
            // The registration answer carries the id and credentials a login would give.
            var login = (ParentLoginResponse)(await new ParentServices().CreateUserParent(parent)).MyObject;
            Settings._codeIdParentKey = login.ParentId;
            Settings._userNameAuth = Encoding.UTF8.GetString(Convert.FromBase64String(login.AuthenticationUsername));
            Settings._passwordAuth = Encoding.UTF8.GetString(Convert.FromBase64String(login.AuthenticationPassword));
        }

        /// <summary>
        /// A child is created pending; activating it scans its activation code as the child's
        /// device would.
        /// </summary>
        static async Task<ChildActivationCodeViewModel> AddChild(string name, bool activate)
        {
            // The first school year of the first cursus is used so the server accepts the child.
            var cursus = (List<CursusYear>)(await new AddChiledServices().GetListCursusYear()).MyObject;
            var child = new Child
            {
                Age = 9, Photo = "avatar1.png", Gender = "Girl", FullName = name, Description = "Description",
                Parent = Settings._codeIdParentKey, ModeApp = 1, SchoolYear = cursus[0].SchoolYears[0].Id, ActivationCode = String.Empty
            };
            var added = (ChildActivationCodeViewModel)(await new AddChiledServices().AddChild(child)).MyObject;
            if (activate)
                Assert.Equal(HttpStatusCode.OK, (await new CQrCodeService().ScanQrCodeChild(added.ActivationCode)).StatusCode);
            return added;
        }

        /// <summary>
        /// Same deadline as Until, for conditions that must await a server call.
        /// </summary>
        static async Task UntilAsync(Func<Task<bool>> condition, string what)
        {
            var end = DateTime.UtcNow.AddSeconds(10);
            while (!await condition())
            {
                if (DateTime.UtcNow > end)
                    Assert.Fail("Timed out waiting for " + what);
                await Task.Delay(50);
            }
        }

        static async Task<List<ChildParent>> ServerChildren() =>
            (List<ChildParent>)(await new ParentChildServices().GetChildListByIdParent(Settings._codeIdParentKey)).MyObject;

        /// <summary>Starts the app and waits for the home to have loaded its data.</summary>
        static PHomeViewModel OpenHome()
        {
            var vm = (PHomeViewModel)Assert.IsType<PHomePage>(AppHost.Launch()).BindingContext;
            Until(() => vm.HeaderTitle == "Bonjour Nadia", "the home data");
            return vm;
        }

        /// <summary>
        /// Limits a search to the body of a ContentPage; any other page is searched whole.
        /// </summary>
        static Element Content(Page page) => page is ContentPage c ? c.Content : page;

        /// <summary>
        /// Null when no popup is open.
        /// </summary>
        static PopupPage TopPopup => PopupNavigation.Instance.PopupStack.LastOrDefault();

        /// <summary>The active child's card as the home's bindable layout built it.</summary>
        static View ActiveCard(string name)
        {
            // Until retries while the layout has no items source or no card of that name yet,
            // because First throws then.
            View card = null;
            Until(() =>
            {
                // The active cards are the children of the one stack that has a bindable items
                // source.
                var stack = Tree(Content(AppHost.Shown)).OfType<StackLayout>().First(s => BindableLayout.GetItemsSource(s) != null);
                card = stack.Children.First(c => ((ChildParent)c.BindingContext).FullName == name);
                return true;
            }, "the card of " + name);
            return card;
        }

        /// <summary>A pending child's card from the template the home's horizontal list uses.</summary>
        static View PendingCard(ChildParent child)
        {
            // The card is built from the list's own template rather than found in the list.
            var list = Tree(Content(AppHost.Shown)).OfType<CollectionView>().First();
            var card = (View)list.ItemTemplate.CreateContent();
            // With the child as binding context, the card's taps run the same commands as a listed
            // card.
            card.BindingContext = child;
            return card;
        }

        /// <summary>
        /// The menu is the element whose tap recognizer passes the child as parameter.
        /// </summary>
        static void TapMenu(View card) => Tap(card, e => e is View v && v.GestureRecognizers.OfType<TapGestureRecognizer>().Any(t => t.CommandParameter is ChildParent));

        /// <summary>
        /// Pops the page unless it is the root, then closes every popup, bringing the app back to
        /// where a loop started.
        /// </summary>
        static async Task Back()
        {
            if (Application.Current.MainPage.Navigation.NavigationStack.Count > 1)
                await Application.Current.MainPage.Navigation.PopAsync();
            await PopupNavigation.Instance.PopAllAsync();
        }
        #endregion

        [Fact]
        public async Task B1_HomeListsActiveAndPendingChildren()
        {
            await NewParent();
            var vm = OpenHome();
            // A new parent has no child, so the empty state shows.
            Assert.True(vm.VisibilityEmptyList);
            Assert.Contains(Tree(AppHost.Shown).OfType<Label>(), l => l.Text == "Bonjour Nadia");
            Assert.True(Tree(Content(AppHost.Shown)).OfType<Label>().First(l => l.Text == "Pas d'enfant !").IsVisible);
            Assert.Equal("Ajouter premier enfant", Tree(Content(AppHost.Shown)).OfType<Button>().Single().Text);
            Assert.NotNull(StaticList.ConfigMaxValue);
            Assert.Equal("Nadia", StaticList.CurrentParent.FirstName);
            // The PIN given at creation is loaded into the settings with the home.
            Assert.Equal("0000", Settings._PinCodeParent);

            await AddChild("Lina", activate: true);
            await AddChild("Sami", activate: false);
            // The home is reloaded because the children were added on the server after it opened.
            vm.GetListChild.Execute(null);
            Until(() => vm.ActiveChild == 1 && vm.NotActiveChild == 1, "the refreshed lists");
            Assert.Equal("Lina", Assert.Single(vm.ListChildActive).FullName);
            Assert.Equal("Sami", Assert.Single(vm.ListChildNotActive).FullName);
            Assert.True(vm.HasChildren && !vm.VisibilityEmptyList);
            var page = Content(AppHost.Shown);
            var counts = Tree(page).OfType<Label>().First(l => l.FormattedText != null);
            // The counts are built from spans; joined they give "1 actifs .1 inactifs" for one
            // child of each.
            Assert.Equal("1 actifs .1 inactifs", string.Concat(counts.FormattedText.Spans.Select(s => s.Text)));
            // The hint shows only while a child is pending.
            Assert.True(Tree(page).OfType<Label>().First(l => l.Text == "Veillez activer le profil de votre enfant en attente !").Parent is Grid { IsVisible: true });
            Assert.NotNull(ActiveCard("Lina"));
        }

        [Fact]
        public async Task B2_AddChildSendsTheFormAndOpensTheDeviceChoice()
        {
            await NewParent();
            OpenHome();
            Click(Content(AppHost.Shown), "Ajouter premier enfant");
            var vm = (PAddChildViewModel)Assert.IsType<PAddChildPage>(AppHost.Shown).BindingContext;
            Until(() => vm.CursusList != null, "the cursus list");
            // Index 2 of the avatar list is saved as "avatar3.png": index i becomes avatar i+1.
            vm.AvatarSelected = vm.AvatarsList[2];
            vm.FullNameChild = "Lina";
            vm.AgeSelected = "9";
            vm.CursusSelected = vm.CursusList[1];
            vm.SchoolYearSelected = vm.SchoolYearsList[0];
            vm.GirlGender.Execute(null);
            // Another cursus drops the year picked in the first: nothing is sent until one of its years is picked.
            vm.CursusSelected = vm.CursusList[0];
            vm.AddChild.Execute(null);
            Assert.False(vm.IsValidSchoolYear);
            Assert.IsType<PAddChildPage>(AppHost.Shown);
            // A refused form sends nothing to the server.
            Assert.Empty(await ServerChildren());
            vm.SchoolYearSelected = vm.SchoolYearsList[1];
            vm.AddChild.Execute(null);

            Until(() => AppHost.Shown is PAddChildChooseDevicePage, "the device choice");
            Assert.Empty(PopupNavigation.Instance.PopupStack);
            var kid = Assert.Single(await ServerChildren());
            // A child added from the form is not activated yet.
            Assert.Equal(("Lina", 9, "Girl", "avatar3.png", vm.CursusList[0].SchoolYears[1].Id, false),
                (kid.FullName, kid.Age, kid.Gender, kid.Photo, kid.SchoolYear, kid.IsActivated));
            // The new child's id and activation code are kept for the device choice and code
            // pages.
            Assert.Equal(kid.Id, StaticList.PChildClickedId);
            Assert.Equal(kid.ActivationCode, StaticList.QrCodeChild);
        }

        [Fact]
        public async Task B2_EachMissingFieldIsFlaggedInTurnAndNothingIsSent()
        {
            await NewParent();
            await AddChild("Sami", activate: true);
            var home = OpenHome();
            Until(() => home.ListChildActive?.Count == 1, "the listed child");
            TapIcon(AppHost.Shown, "addChild.png");
            Until(() => AppHost.Shown is PAddChildPage, "the add-child form");
            var vm = (PAddChildViewModel)AppHost.Shown.BindingContext;
            Until(() => vm.CursusList != null, "the cursus list");
            // The flags follow the order in which the form is checked; gender comes last.
            var flags = new Func<bool>[] { () => vm.IsValidImage, () => vm.IsValidFullName, () => vm.IsValidAge, () => vm.IsValidCursus, () => vm.IsValidSchoolYear, () => vm.IsValidGendre };
            // Each action fills the field that the round of the same index found missing; gender
            // has none and is set by a tap below.
            var fill = new Action[]
            {
                () => vm.AvatarSelected = vm.AvatarsList[0], () => vm.FullNameChild = "Lina", () => vm.AgeSelected = "9",
                () => vm.CursusSelected = vm.CursusList[0], () => vm.SchoolYearSelected = vm.SchoolYearsList[0]
            };
            for (int missing = 0; missing < flags.Length; missing++)
            {
                vm.AddChild.Execute(null);
                // Only the first missing field is flagged.
                Assert.Equal(Enumerable.Range(0, flags.Length).Select(i => i != missing), flags.Select(f => f()));
                Assert.IsType<PAddChildPage>(AppHost.Shown);
                // After the fifth round only gender is missing, and the sixth round checks just
                // that.
                if (missing < fill.Length)
                    fill[missing]();
            }

            // Every field filled, then the age emptied: the age is flagged.
            var page = AppHost.Shown;
            // Picking the gender through its label fills the last field.
            TapText(page, "La championne !");
            // The age is emptied through the entry, as a user would.
            Tree(page).OfType<Entry>().Single(e => e.Placeholder == "Son âge").Text = "";
            Click(page, "Continuer");
            Assert.False(vm.IsValidAge);
            Assert.IsType<PAddChildPage>(AppHost.Shown);
            // Only the child added before the form exists on the server.
            Assert.Single(await ServerChildren());
        }

        /// <summary>From the home, "Activez ce compte" on the pending card of a new child opens the device choice.</summary>
        static async Task<Page> DeviceChoice()
        {
            await NewParent();
            await AddChild("Lina", activate: false);
            TapText(PendingCard(Assert.Single(OpenHome().ListChildNotActive)), "Activez ce compte");
            // The device choice must be shown with no popup over it.
            Until(() => AppHost.Shown is PAddChildChooseDevicePage && TopPopup == null, "the device choice");
            return AppHost.Shown;
        }

        [Fact]
        public async Task B3_DeviceChoiceShowsTheStepsThenTheCode()
        {
            var page = await DeviceChoice();
            TapText(Content(page), "Mon appareil");
            // "Mon appareil" marks the parent's phone as the device to set up.
            Assert.True(StaticList.IsParentDevice);
            Assert.IsType<PChooseParentDevicePopup>(Assert.Single(PopupNavigation.Instance.PopupStack));
            Assert.Contains(Tree(TopPopup).OfType<Label>(), l => l.FormattedText?.Spans.Any(s => s.Text == "Copiez le code d'activation") == true);
            // Tapping the frame whose HeightRequest is 5 closes the popup, as the next line
            // checks.
            Tap(TopPopup.Content, e => e is Frame f && f.HeightRequest == 5);
            Assert.Empty(PopupNavigation.Instance.PopupStack);

            TapText(Content(page), "L'appareil de mon enfant");
            // The child's device clears the flag set above.
            Assert.False(StaticList.IsParentDevice);
            Click(Assert.IsType<PChooseChildDevicePopup>(TopPopup), "Afficher Code");
            Until(() => AppHost.Shown is PBarCodePage, "the code page");
            Assert.Empty(PopupNavigation.Instance.PopupStack);
        }

        [Fact]
        public async Task B4_CodePageShowsCopiesAndLeadsHome()
        {
            TapText(Content(await DeviceChoice()), "Mon appareil");
            Click(Assert.IsType<PChooseParentDevicePopup>(TopPopup), "Afficher Code");
            Until(() => AppHost.Shown is PBarCodePage && TopPopup == null, "the code page");
            var page = (PBarCodePage)AppHost.Shown;
            var vm = (BarCodeViewModel)page.BindingContext;
            string code = Assert.Single(await ServerChildren()).ActivationCode;
            Assert.Equal("Bonjour, Nadia", vm.HeaderTitle);
            // The barcode and the label both show the child's activation code from the server.
            Assert.Equal(code, Tree(page.Content).OfType<ZXing.Net.Mobile.Forms.ZXingBarcodeImageView>().Single().BarcodeValue);
            Assert.Contains(Tree(page.Content), e => e is Label l && l.Text == code);

            // The success label sits two levels inside the frame that is hidden until a copy.
            var copied = (Frame)Tree(page.Content).OfType<Label>().First(l => l.Text == "Code copié avec succès").Parent.Parent;
            Assert.False(copied.IsVisible);
            // Tapping the SVG icon copies the code and shows the frame.
            Tap(page.Content, e => e is FFImageLoading.Svg.Forms.SvgCachedImage);
            Assert.True(copied.IsVisible);
            Assert.Equal(code, await Xamarin.Essentials.Clipboard.GetTextAsync());

            TapText(page.Content, "Voir les instructions");
            Assert.IsType<PChooseParentDevicePopup>(Assert.Single(PopupNavigation.Instance.PopupStack));
            Tap(TopPopup.Content, e => e is Frame f && f.HeightRequest == 5);
            // The page handles the back button itself, so back does not leave it.
            Assert.True(page.SendBackButtonPressed());

            Click(page.Content, "Mon espace");
            // "Mon espace" makes the home the only page on the stack.
            Until(() => AppHost.Shown is PHomePage && Application.Current.MainPage.Navigation.NavigationStack.Count == 1, "the home as root");
        }

        [Fact]
        public async Task B5_ActivatingAPendingChildOpensTheDeviceChoice()
        {
            await NewParent();
            var added = await AddChild("Sami", activate: false);
            var vm = OpenHome();
            var pending = Assert.Single(vm.ListChildNotActive);
            // Both flags are set false first, so the tap below must be what sets them.
            StaticList.IsParentDevice = false;
            StaticList.NavigationFromHome = false;

            TapText(PendingCard(pending), "Activez ce compte");
            Until(() => AppHost.Shown is PAddChildChooseDevicePage, "the device choice");
            Assert.Equal(added.ActivationCode, StaticList.QrCodeChild);
            Assert.True(StaticList.IsParentDevice && StaticList.NavigationFromHome);
        }

        [Fact]
        public async Task B6_EditChildSavesAndRefreshesTheHome()
        {
            await NewParent();
            int id = (await AddChild("Lina", activate: true)).IdChild;
            var home = OpenHome();
            TapMenu(ActiveCard("Lina"));
            TapText(Assert.IsType<PMenuChildPopup>(TopPopup).Content, "Editer profil");
            Until(() => AppHost.Shown is PEditChildPage, "the edit page");
            var vm = (PEditChildViewModel)AppHost.Shown.BindingContext;
            Until(() => vm.SchoolYearSelected != null, "the prefilled form");
            // The form is prefilled from the child: age as text, gender as a flag.
            Assert.Equal(("Lina", "9", true), (vm.FullNameChild, vm.AgeSelected, vm.IsGirl));

            vm.FullNameChild = "Lina B";
            vm.AgeSelected = "10";
            vm.AvatarSelected = vm.AvatarsList[4];
            vm.BoyGender.Execute(null);
            // Another cursus drops her school year: nothing is saved until one of its years is picked.
            vm.CursusSelected = vm.CursusList[1];
            vm.UpdateChildCommand.Execute(null);
            Assert.False(vm.IsValidSchoolYear);
            Assert.IsType<PEditChildPage>(AppHost.Shown);
            // The refused save left the server's child unchanged.
            Assert.Equal("Lina", Assert.Single(await ServerChildren()).FullName);
            vm.SchoolYearSelected = vm.SchoolYearsList[2];
            vm.UpdateChildCommand.Execute(null);

            Until(() => AppHost.Shown is PHomePage, "the return to the home");
            Until(() => home.ListChildActive.Single().FullName == "Lina B", "the refreshed home");
            var kid = Assert.Single(await ServerChildren());
            // Index 4 of the avatar list is saved as "avatar5.png", and the year index 2 of cursus
            // 1.
            Assert.Equal((id, "Lina B", 10, "Boy", "avatar5.png", vm.CursusList[1].SchoolYears[2].Id), (kid.Id, kid.FullName, kid.Age, kid.Gender, kid.Photo, kid.SchoolYear));

            // A photo stored as a web address (as an uploaded one is) stays when only the age changes.
            string photo = AppHost.ApiUrl + "/Files/photos/lina.png";
            // The photo is changed directly on the server, and the home is reloaded to show it.
            ApiServer.ApiHost.Store.Kid(id).Photo = photo;
            home.GetListChild.Execute(null);
            Until(() => home.ListChildActive.Single().Photo == photo, "the reloaded home");
            TapMenu(ActiveCard("Lina B"));
            TapText(Assert.IsType<PMenuChildPopup>(TopPopup).Content, "Editer profil");
            Until(() => AppHost.Shown is PEditChildPage, "the edit page");
            vm = (PEditChildViewModel)AppHost.Shown.BindingContext;
            Until(() => vm.SchoolYearSelected != null, "the prefilled form");
            vm.AgeSelected = "11";
            vm.UpdateChildCommand.Execute(null);

            Until(() => AppHost.Shown is PHomePage, "the return to the home");
            kid = Assert.Single(await ServerChildren());
            // Only the age changed; the web address of the photo is kept as it was.
            Assert.Equal((11, photo), (kid.Age, kid.Photo));
        }

        [Fact]
        public async Task B6_EmptiedFieldsAreFlaggedAndAChildWithoutIdIsNotEdited()
        {
            await NewParent();
            await AddChild("Lina", activate: true);
            var home = OpenHome();
            // This is the child the menu would have set before opening the edit page.
            StaticList.ChildItemClicked = home.ListChildActive[0];
            await App.NavigateToPageWithLoading(new PEditChildPage());
            var vm = (PEditChildViewModel)AppHost.Shown.BindingContext;
            Until(() => vm.SchoolYearSelected != null, "the prefilled form");

            vm.FullNameChild = "";
            vm.UpdateChildCommand.Execute(null);
            Assert.False(vm.IsValidFullName);
            vm.FullNameChild = "Lina B";
            vm.AgeSelected = "";
            vm.UpdateChildCommand.Execute(null);
            // The name flag clears on the next save while the age is flagged in its place.
            Assert.True(vm.IsValidFullName);
            Assert.False(vm.IsValidAge);
            Assert.IsType<PEditChildPage>(AppHost.Shown);
            Assert.Equal("Lina", Assert.Single(await ServerChildren()).FullName);

            await Back();
            // A child with id 0: its edit item closes the popup and leaves the home shown.
            home.MenuChildCommand.Execute(new ChildParent { Id = 0, FullName = "", Photo = "" });
            TapText(TopPopup.Content, "Editer profil");
            Assert.Empty(PopupNavigation.Instance.PopupStack);
            Assert.IsType<PHomePage>(AppHost.Shown);
        }

        [Fact]
        public async Task B7_DeletingAPendingChildRemovesItFromTheHome()
        {
            await NewParent();
            await AddChild("Sami", activate: false);
            var vm = OpenHome();
            var pending = Assert.Single(vm.ListChildNotActive);
            // The pending area is the list's parent grid, kept to check it hides once the list is
            // empty.
            var pendingArea = (Grid)Tree(Content(AppHost.Shown)).OfType<CollectionView>().First().Parent;
            Assert.True(pendingArea.IsVisible);

            TapMenu(PendingCard(pending));
            // Deleting a pending child takes a second confirmation popup.
            Click(Assert.IsType<PDeleteDrawerPopup>(TopPopup), "Supprimer");
            var confirm = Assert.IsType<PConfirmDeleteDrawerPopup>(TopPopup);
            Assert.Contains(Tree(confirm), e => e is Label l && l.Text == "Suppression Enfant");
            Assert.Contains(Tree(confirm), e => e is Label l && l.Text == "Sami");
            Click(confirm, "Supprimer");

            // The last child gone, the home shows its empty state and no pending card.
            Until(() => !vm.HasChildren && PopupNavigation.Instance.PopupStack.Count == 0, "the refreshed home");
            Assert.Empty(vm.ListChildNotActive);
            Assert.False(pendingArea.IsVisible);
            Assert.Empty(await ServerChildren());
        }

        [Fact]
        public async Task B7_MenuDeleteRemovesTheChildAndAFailedDeleteKeepsThePopup()
        {
            await NewParent();
            int linaId = (await AddChild("Lina", activate: true)).IdChild;
            int samiId = (await AddChild("Sami", activate: true)).IdChild;
            var vm = OpenHome();

            TapMenu(ActiveCard("Sami"));
            TapText(TopPopup.Content, "Supprimer le profil");
            var popup = Assert.IsType<PDeleteProfilePopup>(Assert.Single(PopupNavigation.Instance.PopupStack));
            Assert.Contains(Tree(popup), e => e is Label l && l.Text == "Voulez-vous supprimer le profil de Sami ?");
            Click(popup, "Supprimer");
            // The deleted child leaves the active list, and every popup closes.
            Until(() => vm.ActiveChild == 1 && PopupNavigation.Instance.PopupStack.Count == 0, "the refreshed home");
            Assert.DoesNotContain(vm.ListChildActive, c => c.Id == samiId);
            Assert.Equal("Lina", Assert.Single(await ServerChildren()).FullName);

            // Another device removed Lina meanwhile: the server refuses and the popup stays open.
            await new AddChiledServices().DeleteChildParent(linaId);
            TapMenu(ActiveCard("Lina"));
            TapText(TopPopup.Content, "Supprimer le profil");
            var deleting = (DeleteChildViewModel)Assert.IsType<PDeleteProfilePopup>(TopPopup).BindingContext;
            Click(TopPopup, "Supprimer");
            // The refused delete leaves the popup open once it is no longer busy.
            Until(() => !deleting.IsBusy, "the failed delete");
            Assert.IsType<PDeleteProfilePopup>(Assert.Single(PopupNavigation.Instance.PopupStack));
        }

        [Fact]
        public async Task B8_LoveMessageReachesTheChildHomeOncePerTap()
        {
            await NewParent();
            int id = (await AddChild("Lina", activate: true)).IdChild;
            OpenHome();
            // Two popups closed with Back before the one that sends.
            for (int i = 0; i < 2; i++)
            {
                TapText(ActiveCard("Lina"), "Envoyez un mot d'amour");
                await PopupNavigation.Instance.PopAsync();
            }
            // Counts the requests the server received on this path.
            int Sent() => Requests.Count(path => path == "/children/sendlovemessage");
            int before = Sent();
            TapText(ActiveCard("Lina"), "Envoyez un mot d'amour");
            var popup = Assert.IsType<PSendLoveMessagePopup>(TopPopup);
            Assert.Equal(id, StaticList.PChildClickedId);
            Tree(popup).OfType<Editor>().Single().Text = "Bravo ma grande";
            Click(popup, "Envoyer");

            Assert.Empty(PopupNavigation.Instance.PopupStack);
            await UntilAsync(async () => ((ChildHome)(await new GetChildServices().GetChildHomeById(id)).MyObject).LoveMessage == "Bravo ma grande", "the message on the server");
            // Time for any duplicate send to arrive before counting.
            await Task.Delay(300);
            // One tap sends exactly one request.
            Assert.Equal(before + 1, Sent());
        }

        [Fact]
        public async Task B9_CardShortcutsBadgesAndMenuOpenTheirPages()
        {
            await NewParent();
            int id = (await AddChild("Lina", activate: true)).IdChild;
            // A challenge taken by the child and a gift bought are waiting for the parent.
            await new PChallengesServices().AddChallange(new AddChallengeModel { Name = "Ranger", Photo = "c.png", Value = 5, ChildId = id, IsActivated = true, Frequency = 0, StartDate = DateTime.UtcNow.AddHours(-1), EndDate = DateTime.UtcNow.AddDays(1) });
            var challenge = Assert.Single((List<Challenge>)(await new PChallengesServices().GetPToDoByIdChild(id)).MyObject);
            await new CCollectionServices().CollectChallange(new GetChallangeChild { Photo = "preuve.jpg", IdChallenge = challenge.Id });
            // A credit of 30 covers the gift's cost of 25, so the child can take it.
            await new AddCreditServices().AddCredit(new Credit { ChildId = id, FrequencyId = 1, Value = 30 });
            await new AddGiftServices().AddGift(new Gift { Name = "Livre", Cost = 25, StartDate = DateTime.Now, EndDate = DateTime.Now.AddDays(7), ChildId = id, Photo = "livre.png" });
            var gift = Assert.Single((List<GiftChild>)(await new CGiftServices().GetSentReceivedByIdChild(id)).MyObject);
            await new CGiftServices().GetTakeGift(gift.Id);

            var home = OpenHome();
            var card = ActiveCard("Lina");
            Assert.Equal((1, 1), (home.ListChildActive[0].ChNtVdCount, home.ListChildActive[0].GtNtSnCount));
            // The two waiting items show as two visible badges of "1".
            Assert.Equal(2, Tree(card).OfType<Label>().Count(l => l.Text == "1" && l.Parent is Frame { IsVisible: true }));

            var shortcuts = new (string, Type)[] { ("Éducation", typeof(PProgramConfigPage)), ("Challenge", typeof(PMainChallengePage)), ("Rapport", typeof(MainReportPage)), ("Cadeaux", typeof(PMainGiftPage)) };
            foreach (var (label, pageType) in shortcuts)
            {
                // Reset each time, so each tap must set the child's id again.
                StaticList.PChildClickedId = 0;
                TapText(card, label);
                Until(() => AppHost.Shown.GetType() == pageType, label);
                Assert.Equal(id, StaticList.PChildClickedId);
                await Back();
            }
            var mode = Tree(card).OfType<Button>().Single();
            Assert.False(string.IsNullOrEmpty(mode.Text));
            ((IButtonController)mode).SendClicked();
            Assert.IsType<PModePopUp>(TopPopup);
            await PopupNavigation.Instance.PopAllAsync();

            var menu = new (string, Func<bool>)[]
            {
                ("Offrir du crédit", () => TopPopup is PAddCreditPopup),
                ("Gestion plages horaires", () => AppHost.Shown is PTimeConfigPage),
                ("Configurer un autre appareil", () => AppHost.Shown is PAddChildChooseDevicePage && StaticList.QrCodeChild == home.ListChildActive[0].ActivationCode),
            };
            foreach (var (label, opened) in menu)
            {
                TapMenu(card);
                Assert.Equal(id, StaticList.ChildItemClicked.Id);
                TapText(TopPopup.Content, label);
                Until(opened, label);
                await Back();
            }

            // Menu items ignore a child without id.
            home.MenuChildCommand.Execute(new ChildParent { Id = 0, FullName = "", Photo = "" });
            TapText(TopPopup.Content, "Gestion plages horaires");
            Assert.IsType<PMenuChildPopup>(TopPopup);
            await PopupNavigation.Instance.PopAllAsync();

            TapMenu(card);
            TapText(TopPopup.Content, "Basculer vers le profil enfant");
            // The switch stores the child's id and opens the child side.
            Until(() => AppHost.Shown is PermissionStartPage, "the child side");
            Assert.Equal(id, Settings._childIdKey);
        }

        [Fact]
        public async Task B10_MainMenuOpensEachItem()
        {
            await NewParent();
            var home = OpenHome();
            // Kept so that a new share request can be told from an older one.
            var shared = Xamarin.Essentials.Share.LastRequest;
            var items = new (string, Func<bool>)[]
            {
                ("Ma Famille", () => AppHost.Shown is PHomePage && TopPopup == null),
                ("Centre d'aide", () => TopPopup is PHelpCenterPage),
                ("FAQ", () => AppHost.Shown is PFaqPage),
                ("Sensibiliser un ami", () => Xamarin.Essentials.Share.LastRequest != shared && Xamarin.Essentials.Share.LastRequest.Title == "GalleTec"),
                ("Évaluer mon voyage", () => AppHost.Shown is PRatePage),
                ("Paramètres", () => AppHost.Shown is PAccountPage),
                ("Désinstaller l'application", () => TopPopup is PUninstallPopup),
            };
            foreach (var (label, opened) in items)
            {
                TapIcon(AppHost.Shown, "hamburgerMenu.png");
                TapText(Assert.IsType<PMenuParentPopup>(TopPopup).Content, label);
                Until(opened, label);
                // Back only when an item left the home; popups are closed in every case.
                if (!(AppHost.Shown is PHomePage))
                    await Back();
                await PopupNavigation.Instance.PopAllAsync();
            }

            TapIcon(AppHost.Shown, "hamburgerMenu.png");
            // Logout from the menu clears the parent id and closes the menu.
            TapText(TopPopup.Content, "Déconnexion");
            Until(() => AppHost.Shown is ParentChildChoicePage, "the role choice");
            Assert.Equal(0, Settings._codeIdParentKey);
            Assert.Empty(PopupNavigation.Instance.PopupStack);
        }
    }
}
