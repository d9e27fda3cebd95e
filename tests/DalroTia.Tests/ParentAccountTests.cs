using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using DalroTia.Models;
using DalroTia.Services;
using DalroTia.Utils;
using DalroTia.ViewModelLocators;
using DalroTia.ViewModels;
using DalroTia.Views;
using DalroTia.Views.BottomPopup;
using DalroTia.Views.PopUpAnimation;
using Plugin.FacebookClient;
using Plugin.GoogleClient;
using Plugin.GoogleClient.Shared;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Sharpnado.Presentation.Forms.CustomViews.Tabs;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xunit;

using static DalroTia.Tests.AppHost;

namespace DalroTia.Tests
{
    /// <summary>Parent account jobs A1–A12, run from the pages the app opens.</summary>
    public class ParentAccountTests
    {
        /// <summary>
        /// The same letters in lowercase fail the sign-up password check (A1), so the capital is
        /// what makes this one valid.
        /// </summary>
        const string Password = "Secret12";

        // The API stand-in must be up, and the app pointed at it, before any call is made.
        static ParentAccountTests() => _ = AppHost.ApiUrl;

        /// <summary>Waits up to 10 s for what a command started in the background.</summary>
        static void Until(Func<bool> done)
        {
            // 200 polls of 50 ms give the 10 s; a condition that is never met ends at the assert
            // below.
            for (int i = 0; i < 200 && !done(); i++)
                Thread.Sleep(50);
            // The condition is checked once more after the last sleep, so a result that arrives
            // during it still passes.
            Assert.True(done());
        }

        /// <summary>What a tap does to a handler the XAML wires with Tapped/Clicked.</summary>
        static void Tap(object page, string handler) =>
            page.GetType().GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)
                .Invoke(page, new object[] { null, EventArgs.Empty });

        /// <summary>
        /// Waits until the topmost popup is a T, so a popup still opening counts as not yet shown.
        /// </summary>
        static T Top<T>() where T : PopupPage
        {
            Until(() => Popups.LastOrDefault() is T);
            return (T)Popups.Last();
        }

        /// <summary>
        /// Waits for the page the app shows to be a T; a page of another type keeps waiting until
        /// the 10 s run out.
        /// </summary>
        static T Shown<T>() where T : Page
        {
            Until(() => AppHost.Shown is T);
            return (T)AppHost.Shown;
        }

        /// <summary>
        /// Every test starts from a new install with no earlier toast and no provider account.
        /// </summary>
        static void Fresh()
        {
            AppHost.FreshInstall();
            // Cleared so a wait on a toast cannot match a message left by an earlier test.
            VisualElementExtension.LastToast = null;
            // With no account set, a Google or Facebook login fails; A2 relies on this for its
            // first attempt.
            CrossGoogleClient.Current.Account = null;
            CrossFacebookClient.Current.Account = null;
        }

        /// <summary>The role choice's "Parent" tap: the login (0) and sign-up (1) tabs.</summary>
        static PCreateLoginAccountPage OpenAccountTabs()
        {
            Fresh();
            // On a fresh install the app must start on the role choice, or the test fails here.
            Tap(Assert.IsType<ParentChildChoicePage>(AppHost.Launch()), "ParentApp");
            return Shown<PCreateLoginAccountPage>();
        }

        /// <summary>
        /// The switcher's children carry the tab view models as their binding context: 0 is login,
        /// 1 is sign-up.
        /// </summary>
        static T Tab<T>(PCreateLoginAccountPage page, int index) =>
            (T)page.FindByName<ViewSwitcher>("Switcher").Children[index].BindingContext;

        /// <summary>An account made through the API, as another phone would have made it; returns its id.</summary>
        static int ExistingAccount(string email, string password = Password)
        {
            // The PIN "0000" is what A5 expects the server to keep after a refused PIN.
            var parent = new Parent { FirstName = "Nadia", LastName = "Nadia", Email = email, Password = password, PinCode = "0000" };
            var response = new ParentServices().CreateUserParent(parent).Result;
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            // The cast holds only for an OK answer, which the line above asserts.
            return ((ParentLoginResponse)response.MyObject).ParentId;
        }

        /// <summary>What the server answers a login with these credentials.</summary>
        static HttpStatusCode Login(string email, string password) =>
            new ParentServices().PostUserLogin(new UserLogin { Email = email, Password = password }).Result.StatusCode;

        /// <summary>Fills the sign-up tab; returns its view model.</summary>
        static PRegistrationViewModel SignUpForm(PCreateLoginAccountPage page, string name, string email, string password, string confirm)
        {
            var form = Tab<PRegistrationViewModel>(page, 1);
            form.NameText = name;
            form.EmailText = email;
            form.PasswordText = password;
            form.ConfirmPasswordText = confirm;
            return form;
        }

        /// <summary>A1's path up to the PIN page.</summary>
        static PPinCodePage SignUp(string email)
        {
            var page = OpenAccountTabs();
            var form = SignUpForm(page, "Nadia", email, Password, Password);
            Assert.True(form.IsValidForm);
            Run(form.ManualRegistration);
            return Shown<PPinCodePage>();
        }

        static void TypePin(PinCodeViewModel pin, string digits)
        {
            foreach (var digit in digits)
                Run(pin.PinClick, digit.ToString());
        }

        /// <summary>A logged parent's app start, with the home loaded.</summary>
        static PHomeViewModel LoggedParentHome(string email)
        {
            Fresh();
            // The login answer gives the parent id and the API credentials in base64; they are
            // stored decoded, the way the app keeps them.
            var login = (ParentLoginResponse)new ParentServices().PostUserLogin(new UserLogin { Email = email, Password = Password }).Result.MyObject;
            Settings._codeIdParentKey = login.ParentId;
            Settings._userNameAuth = Encoding.UTF8.GetString(Convert.FromBase64String(login.AuthenticationUsername));
            Settings._passwordAuth = Encoding.UTF8.GetString(Convert.FromBase64String(login.AuthenticationPassword));
            // The settings must be filled before the launch, or the app opens on the role choice
            // instead of the home.
            var home = (PHomeViewModel)Assert.IsType<PHomePage>(AppHost.Launch()).BindingContext;
            // The greeting carries the parent's first name, so it only appears once the home data
            // has loaded.
            Until(() => home.HeaderTitle == "Bonjour Nadia");
            return home;
        }

        /// <summary>The parent menu's "Settings" item.</summary>
        static PAccountViewModel OpenAccountPage(PHomeViewModel home)
        {
            // The menu icon is looked up on the page that is shown, so it works from whichever
            // page the home reached.
            TapIcon(AppHost.Shown, "hamburgerMenu.png");
            Tap(Top<PMenuParentPopup>(), "Settings_Tapped");
            return (PAccountViewModel)Shown<PAccountPage>().BindingContext;
        }

        /// <summary>A8's path: the login tab's "forgot password", the e-mail, then the code the server sent.</summary>
        static PForgotPasswordViewModel RequestCode(string email)
        {
            var page = OpenAccountTabs();
            // "Forgot password" opens a popup, not a page, which is why Top is used rather than
            // Shown.
            Run(Tab<PLoginViewModel>(page, 0).ForgotPasswordCommand);
            var ask = (PForgotPasswordViewModel)Top<PForgotPasswordPage>().BindingContext;
            ask.EmailText = email;
            Run(ask.SendCodeCommand);
            // The code page is pushed above the e-mail popup, so both stay on the popup stack.
            return (PForgotPasswordViewModel)Top<PForgotPasswordCodePage>().BindingContext;
        }

        [Fact]
        public void A1_SignUpWithEmailStoresTheLoginAndOpensThePinPage()
        {
            var email = NewEmail();
            var pin = (PinCodeViewModel)SignUp(email).BindingContext;

            // A non-zero id shows that the registration answer was stored.
            Assert.NotEqual(0, Settings._codeIdParentKey);
            Assert.Equal(email, Settings._userNameAuth);
            // The PIN page loads the name and e-mail in the background, hence the wait.
            Until(() => pin.FullNameParent == "Nadia Nadia" && pin.EmailParent == email);
            // A successful login proves the account exists on the server with the typed password.
            Assert.Equal(HttpStatusCode.OK, Login(email, Password));
        }

        [Fact]
        public void A1_SignUpMistakesFlagTheFieldAndSendNothing()
        {
            var email = NewEmail();
            var page = OpenAccountTabs();
            // An empty confirmation is enough to make the form invalid.
            var form = SignUpForm(page, "Nadia", email, Password, "");
            Assert.False(form.IsValidForm);

            // Each case has exactly one mistake; the function returns the flag that mistake must
            // turn red.
            var cases = new (string Name, string Email, string Password, string Confirm, Func<PRegistrationViewModel, string> Flag)[]
            {
                (" ", email, Password, Password, f => f.ImageCheckFirstName),
                ("Nadia", "nadia@", Password, Password, f => f.ImageCheckEmailText),
                ("Nadia", email, "secret12", "secret12", f => f.ImageCheckPasswordText),
                ("Nadia", email, Password, "Secret13", f => f.ImageCheckConfirmPassword),
            };
            foreach (var c in cases)
            {
                // The whole form is refilled each time, so the mistake of the previous case is
                // gone.
                form = SignUpForm(page, c.Name, c.Email, c.Password, c.Confirm);
                Run(form.ManualRegistration);
                // "RedValid.png" is the image a refused field shows.
                Assert.Equal("RedValid.png", c.Flag(form));
            }
            Assert.Same(page, AppHost.Shown);
            Assert.Equal(0, Settings._codeIdParentKey);
            // NoContent is the server's answer for an unknown e-mail, so no account was created.
            Assert.Equal(HttpStatusCode.NoContent, Login(email, Password));

            // The account is made behind the form, so the next sign-up with the same e-mail meets
            // an existing one.
            ExistingAccount(email);
            Run(SignUpForm(page, "Nadia", email, Password, Password).ManualRegistration);
            Until(() => Toast == "Le compte existe déjà, merci de vous connecter sur l'onglet Déjà Membre");
            Assert.Same(page, AppHost.Shown);

            // The request cut on the way.
            form = SignUpForm(page, "Nadia", NewEmail(), Password, Password);
            // The previous attempt must be finished, so that only the click below meets the cut.
            Until(() => !form.IsBusy);
            // From here on, requests to this path fail as a lost connection would.
            CutOff = path => path == "/users/register";
            // The button is clicked by its text, so the command runs through the view's binding.
            Click(page, "Confirmer");
            Until(() => Toast == "Un prblème est survenu, merci de réessayer une autre méthode");
            // The cut is static; left set, it would also fail the registrations of later tests.
            CutOff = null;
            Assert.Same(page, AppHost.Shown);
        }

        [Fact]
        public void A2_SignUpWithGoogleUsesTheProviderIdAsPassword()
        {
            var page = OpenAccountTabs();
            var email = NewEmail();
            var viewModel = (PCreateLoginAccountViewModel)page.BindingContext;
            // Tab 1 is sign-up, so the Google login below registers rather than logs in.
            viewModel.SelectedViewModelIndex = 1;

            Run(viewModel.LoginGmail);
            // Fresh left no Google account, so this first attempt must fail with a message.
            Until(() => Toast == "Échec de connexion, merci de réessayer ou créer un nouveau compte");

            // The provider id "g-1234" becomes the account's password, as the login below checks.
            CrossGoogleClient.Current.Account = new GoogleUser { Id = "g-1234", Email = email, GivenName = "Nadia" };
            Run(viewModel.LoginGmail);
            Shown<PPinCodePage>();
            Assert.Equal(email, Settings._userNameAuth);
            Assert.Equal(HttpStatusCode.OK, Login(email, "g-1234"));
        }

        [Fact]
        public void A3_LoginWithEmailOpensTheParentHome()
        {
            var email = NewEmail();
            int id = ExistingAccount(email);
            var page = OpenAccountTabs();
            var login = Tab<PLoginViewModel>(page, 0);
            login.EmailText = email;
            login.PasswordText = Password;

            Run(login.LoginManuel);

            Shown<PHomePage>();
            // The home replaces the whole stack, so a back press cannot return to the login tabs.
            Assert.Single(((NavigationPage)Application.Current.MainPage).Navigation.NavigationStack);
            Assert.Equal(id, Settings._codeIdParentKey);
            Assert.Equal(email, Settings._userNameAuth);
        }

        [Fact]
        public void A3_LoginMistakesShowTheirMessage()
        {
            var email = NewEmail();
            ExistingAccount(email);
            var page = OpenAccountTabs();
            var login = Tab<PLoginViewModel>(page, 0);

            login.EmailText = email;
            Run(login.LoginManuel);
            // No wait is needed: an empty password is refused before any request is sent.
            Assert.Equal("Merci de mettre votre email et mot de passe", Toast);
            login.EmailText = NewEmail();
            login.PasswordText = Password;
            Run(login.LoginManuel);
            // An e-mail with no account gets this message from the server's answer, hence the
            // wait.
            Until(() => Toast == "Adresse mail non valide");
            login.EmailText = email;
            login.PasswordText = "Secret13";
            Run(login.LoginManuel);
            Until(() => Toast == "Mot de passe incorrecte");
            Assert.Same(page, AppHost.Shown);
            // None of the failed logins stored a parent id.
            Assert.Equal(0, Settings._codeIdParentKey);
        }

        [Fact]
        public void A4_LoginWithFacebookOpensTheParentHome()
        {
            var email = NewEmail();
            // The password is the Facebook id, as A2 shows for Google.
            int id = ExistingAccount(email, "fb-77");
            var viewModel = (PCreateLoginAccountViewModel)OpenAccountTabs().BindingContext;

            // The same id under another e-mail is refused, so the account is matched on the e-mail
            // as well.
            CrossFacebookClient.Current.Account = new FacebookProfile { Id = "fb-77", Email = NewEmail(), FirstName = "Nadia" };
            Run(viewModel.LoginFacebook);
            Until(() => Toast == "Veuillez créer le compte associé sur l'onglet Nouveau Membre");

            CrossFacebookClient.Current.Account = new FacebookProfile { Id = "fb-77", Email = email, FirstName = "Nadia" };
            Run(viewModel.LoginFacebook);
            Shown<PHomePage>();
            Assert.Equal(id, Settings._codeIdParentKey);
        }

        [Fact]
        public void A5_PinEnteredTwiceIsSavedAndOpensTheParentHome()
        {
            var email = NewEmail();
            var pinPage = SignUp(email);
            // The info popup opens over the PIN page without replacing it.
            Tap(pinPage, "OpenInfoPopup");
            Top<CodePinInfoPopup>();
            var first = (PinCodeViewModel)pinPage.BindingContext;
            // A fifth digit is ignored: the PIN holds 4 at most, so "24680" leaves "2468".
            TypePin(first, "24680");
            Assert.Equal("2468", first.StringPinCode);
            Run(first.DoneClick);

            // The second entry is made on its own page with its own view model.
            var confirm = (PinCodeViewModel)Shown<PConfirmationPin>().BindingContext;
            TypePin(confirm, "2468");
            Run(confirm.DoneClickConfirm);

            Shown<PHomePage>();
            var info = new ParentChildServices().GetParentInfo(Settings._codeIdParentKey).Result;
            // The server keeps the confirmed PIN in place of the "0000" set at creation.
            Assert.Equal("2468", ((ParentInfo)info.MyObject).Pin);
        }

        [Fact]
        public void A5_ShortOrDifferentPinIsRefused()
        {
            var first = (PinCodeViewModel)SignUp(NewEmail()).BindingContext;
            // Three digits are refused with the length message and the page stays.
            TypePin(first, "246");
            Run(first.DoneClick);
            Assert.Equal("Invalid pin, minimum length : 4", Toast);
            // One more digit completes the three already typed, giving four.
            TypePin(first, "8");
            Run(first.DoneClick);

            var confirm = (PinCodeViewModel)Shown<PConfirmationPin>().BindingContext;
            // "2469" differs from "2468" in its last digit, which is enough to be refused.
            TypePin(confirm, "2469");
            Run(confirm.DoneClickConfirm);
            Assert.Equal("Pin and confirm pin does not match", Toast);
            // Deleting one digit leaves three, so the length check runs before the match check.
            Run(confirm.DeleteClick);
            Run(confirm.DoneClickConfirm);
            Assert.Equal("Invalid pin, minimum length : 4", Toast);
            Assert.IsType<PConfirmationPin>(AppHost.Shown);
            var info = new ParentChildServices().GetParentInfo(Settings._codeIdParentKey).Result;
            // No refused attempt reached the server: the PIN is still "0000".
            Assert.Equal("0000", ((ParentInfo)info.MyObject).Pin);
        }

        [Fact]
        public void A6_ChangePinSavesItOnTheServerAndOnThePhone()
        {
            var email = NewEmail();
            ExistingAccount(email);
            var account = OpenAccountPage(LoggedParentHome(email));

            Run(account.ChangePinCodeCommand);
            var change = (PChangePinCodeViewModel)Top<PChangePinCodePage>().BindingContext;
            // Three of the four boxes filled is refused with the same message as a short PIN.
            change.PinC1 = "1";
            change.PinC2 = "3";
            change.PinC3 = "5";
            Run(change.SaveCommand);
            Assert.Equal("Invalid pin, minimum length : 4", Toast);
            change.PinC4 = "7";
            Run(change.SaveCommand);

            // The change popup closes only once the save has succeeded.
            Until(() => Popups.Count == 0);
            // The new PIN is kept both in the phone's settings and on the server.
            Assert.Equal("1357", Settings._PinCodeParent);
            var info = new ParentChildServices().GetParentInfo(Settings._codeIdParentKey).Result;
            Assert.Equal("1357", ((ParentInfo)info.MyObject).Pin);
        }

        [Fact]
        public void A7_ChangePasswordChecksTheNewOneThenSavesIt()
        {
            var email = NewEmail();
            ExistingAccount(email);
            var account = OpenAccountPage(LoggedParentHome(email));

            Run(account.ChangePasswordCommand);
            var change = (PChangePasswordViewModel)Top<PChangePasswordPage>().BindingContext;
            change.OldPassword = Password;
            // The new password lacks a capital and differs from its confirmation, so both flags
            // show.
            change.NewPassword = "nouveau1";
            change.ConfirmPassword = "Nouveau12";
            Run(change.SaveCommand);
            Assert.True(change.VisiPasswordText && change.VisiConfPasswordText);
            change.NewPassword = "Nouveau12";
            // Setting the new password checks it at once, without a save.
            Assert.False(change.VisiPasswordText);
            change.ConfirmPassword = "Nouveau12";
            Run(change.SaveCommand);

            Until(() => Popups.Count == 0);
            Assert.Equal(HttpStatusCode.OK, Login(email, "Nouveau12"));
        }

        [Fact]
        public void A8_TheEmailedCodeOpensTheResetPage()
        {
            var email = NewEmail();
            ExistingAccount(email);
            var code = RequestCode(email);
            // The e-mail typed on the first popup is carried over to the code popup.
            Assert.Equal(email, code.EmailText);

            // A wrong code gets this message and the code popup stays.
            code.VerificationCode = "0";
            Run(code.DoneCommand);
            Assert.Equal("Le code saisi n’est pas valide ", Toast);
            // This holds the code the server sent for this request.
            code.VerificationCode = StaticList.PasswordVerificationCode;
            Run(code.DoneCommand);

            Top<PResetPasswordPage>();
            // The e-mail is kept in the settings for the reset page, which does not ask for it
            // again.
            Assert.Equal(email, Settings._EmailReset);
        }

        [Fact]
        public void A8_BadOrUnknownEmailGetsNoCode()
        {
            var page = OpenAccountTabs();
            Run(Tab<PLoginViewModel>(page, 0).ForgotPasswordCommand);
            var ask = (PForgotPasswordViewModel)Top<PForgotPasswordPage>().BindingContext;
            // This address is refused before any request, hence no wait.
            ask.EmailText = "nadia@exemple";
            Run(ask.SendCodeCommand);
            Assert.Equal("Merci de saisir une adresse mail valide", Toast);
            ask.EmailText = NewEmail();
            // A well-formed but unknown address is refused by the server, and the popup stays for
            // another try.
            Run(ask.SendCodeCommand);
            Until(() => Toast == "Merci d’utiliser l’adresse mail lié à votre profil");
            Assert.IsType<PForgotPasswordPage>(Popups.Last());

            // The request cut on the way.
            CutOff = path => path == "/users/forgotpassword";
            // The cut makes the same button fail as a network error would, with its own message.
            Click(Popups.Last(), "Envoyer le code");
            Until(() => Toast == "Un problème est survenu, merci de réessayer");
            CutOff = null;
            Assert.IsType<PForgotPasswordPage>(Popups.Last());
        }

        [Fact]
        public void A9_ResetSetsTheNewPasswordAndClosesThePopups()
        {
            var email = NewEmail();
            ExistingAccount(email);
            var code = RequestCode(email);
            code.VerificationCode = StaticList.PasswordVerificationCode;
            Run(code.DoneCommand);
            var reset = (PResetPasswordViewModel)Top<PResetPasswordPage>().BindingContext;

            // Lowercase only is refused on the password field.
            reset.NewPassword = "nouveau12";
            reset.ConfirmPassword = "nouveau12";
            Run(reset.SaveCommand);
            Assert.Equal("RedValid.png", reset.ImageCheckPasswordText);
            // With a valid password, a confirmation that differs flags the confirmation field.
            reset.NewPassword = "Nouveau12";
            Run(reset.SaveCommand);
            Assert.Equal("RedValid.png", reset.ImageCheckConfirmPassword);
            // The refused attempts sent nothing: the old password still works.
            Assert.Equal(HttpStatusCode.OK, Login(email, Password));
            reset.ConfirmPassword = "Nouveau12";
            Run(reset.SaveCommand);

            // A successful reset closes every popup opened since the login tabs.
            Until(() => Popups.Count == 0);
            Assert.Equal(HttpStatusCode.OK, Login(email, "Nouveau12"));
        }

        [Fact]
        public void A10_AccountPageOpensThePrivacyNoticeAndGoesBack()
        {
            var email = NewEmail();
            ExistingAccount(email);
            var account = OpenAccountPage(LoggedParentHome(email));
            // The title label shows the account page is the one opened, not just any page.
            Assert.Contains(Tree(AppHost.Shown).OfType<Label>(), l => l.Text == "Paramètres");

            Run(account.ConfidentialityCommand);
            Tap(Top<PConfidentialityPopup>(), "Close_Clicked");
            Until(() => Popups.Count == 0);
            // The return arrow leaves the account page and goes back to the home.
            TapIcon(AppHost.Shown, "returnArrow.png");
            Shown<PHomePage>();
        }

        [Fact]
        public void A11_LogoutForgetsTheParentAndOpensTheRoleChoice()
        {
            var email = NewEmail();
            ExistingAccount(email);
            var home = LoggedParentHome(email);

            TapIcon(AppHost.Shown, "hamburgerMenu.png");
            Tap(Top<PMenuParentPopup>(), "Logout_Tapped");

            Shown<ParentChildChoicePage>();
            // Logout clears the stored parent id.
            Assert.Equal(0, Settings._codeIdParentKey);
            Until(() => Popups.Count == 0);
            // A new launch also lands on the role choice, so the logout outlasts a restart.
            Assert.IsType<ParentChildChoicePage>(AppHost.Launch());
        }

        [Fact]
        public void A12_SwitchToAnActiveChildOpensTheChildSide()
        {
            var email = NewEmail();
            ExistingAccount(email);
            LoggedParentHome(email);
            // A child needs a school year the server knows, taken here from its first cursus.
            var cursus = (List<CursusYear>)new AddChiledServices().GetListCursusYear().Result.MyObject;
            ChildActivationCodeViewModel AddChild(string name) => (ChildActivationCodeViewModel)new AddChiledServices().AddChild(new Child
            {
                Age = 9, Photo = "enfant.png", Gender = "Girl", FullName = name, Parent = Settings._codeIdParentKey,
                ModeApp = 1, SchoolYear = cursus[0].SchoolYears[0].Id, ActivationCode = string.Empty
            }).Result.MyObject;
            var lina = AddChild("Lina");
            AddChild("Sami");
            // Only the first child is activated; the second stays pending.
            Assert.Equal(HttpStatusCode.OK, new CQrCodeService().ScanQrCodeChild(lina.ActivationCode).Result.StatusCode);

            // From the header's centre icon, whose popup lists only active children.
            var home = LoggedParentHome(email);
            Until(() => home.HasChildren);
            TapIcon(AppHost.Shown, "refresh.png");
            var popup = (PSwitchToChildPopupViewModel)Top<PSwitchToChildPopup>().BindingContext;
            // The pending child is left out of the switch popup.
            Assert.Equal("Lina", Assert.Single(popup.ListChildren).FullName);
            Run(popup.SelectChildCommand, popup.ListChildren[0]);
            // Without granted permissions, the child side starts on the permission page.
            Shown<PermissionStartPage>();
            Assert.Equal(lina.IdChild, Settings._childIdKey);
            Until(() => Popups.Count == 0);

            // From the child card's menu, with every permission granted.
            home = LoggedParentHome(email);
            // With every permission granted, the same switch goes straight to the child home.
            AppHost.GrantAllPermissions();
            Run(home.MenuChildCommand, home.ListChildActive.Single());
            Tap(Top<PMenuChildPopup>(), "SwitchToChild_Tapped");
            Shown<CHomeMainPage>();
            Assert.Equal(lina.IdChild, Settings._childIdKey);
            Until(() => Popups.Count == 0);
        }
    }
}
