using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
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
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xunit;

using static DalroTia.Tests.AppHost;

namespace DalroTia.Tests
{
    /// <summary>Parent-side gifts, challenges and credits (jobs C, D, E), run from the parent home against the API stand-in.</summary>
    public class GiftChallengeCreditTests
    {
        static readonly AddGiftServices Gifts = new AddGiftServices();
        static readonly PChallengesServices Challenges = new PChallengesServices();

        static void Until(Func<bool> condition, string what)
        {
            // A list the app is refilling on another thread may throw while it is read: read it again.
            bool Met() { try { return condition(); } catch (InvalidOperationException) { return false; } }
            // Polls every 20 ms for up to 10 seconds.
            for (var end = DateTime.Now.AddSeconds(10); !Met() && DateTime.Now < end;)
                Thread.Sleep(20);
            // The final check runs outside the catch, so a list still being refilled at the
            // deadline fails with its exception rather than with the message.
            Assert.True(condition(), what);
        }

        static T Shown<T>() where T : Page
        {
            // Also waits for every popup to close, so a popup left open makes this fail after the
            // timeout.
            Until(() => AppHost.Shown is T && Popups.Count == 0, typeof(T).Name + " shown");
            return (T)AppHost.Shown;
        }

        /// <summary>The view model bound somewhere under an element (a tab of a tab page).</summary>
        static T Vm<T>(Element root) => Tree(root).Select(e => e.BindingContext).OfType<T>().First();

        /// <summary>Selects an item of the list in a tab, as a tap on it does.</summary>
        static void Select<TTab>(Page page, object item) where TTab : Element =>
            Tree(Tree(page).OfType<TTab>().Single()).OfType<CollectionView>().Single().SelectedItem = item;

        /// <summary>Taps the view that holds the label reading <paramref name="text"/>, as a finger does.</summary>
        static void Tap(Element root, string text)
        {
            // Only the first label with exactly this text counts. The walk climbs to the nearest
            // ancestor with a tap recognizer; if there is none, it runs past the root and throws.
            Element e = Tree(root).OfType<Label>().First(l => l.Text == text);
            while (!(e is View v && v.GestureRecognizers.OfType<TapGestureRecognizer>().Any()))
                e = e.Parent;
            // Every tap recognizer on that view fires, as a real tap would.
            foreach (var tap in ((View)e).GestureRecognizers.OfType<TapGestureRecognizer>())
                tap.SendTapped((View)e);
        }

        static T Popup<T>() where T : PopupPage
        {
            // Only the topmost popup counts; a popup of this type under another one does not.
            Until(() => Popups.LastOrDefault() is T, typeof(T).Name + " on top");
            return (T)Popups.Last();
        }

        /// <summary>
        /// The reply's object is cast, not converted, so a reply holding another type throws here.
        /// </summary>
        static async Task<List<T>> List<T>(Task<RestClients.ResponseMessageObject> call) => (List<T>)(await call).MyObject;

        /// <summary>A new parent with one activated child, logged in, the parent home loaded; returns the child id.</summary>
        static async Task<int> ParentHome()
        {
            // Statics outlive a test. The config is cleared so the wait at the end of this method
            // only passes once the launched app has loaded it again. The toast is cleared so no
            // toast from an earlier test satisfies a check.
            AppHost.FreshInstall();
            StaticList.ConfigMaxValue = null;
            VisualElementExtension.LastToast = null;
            // A new address on each run, so account creation never meets an existing parent.
            var parent = new Parent { FirstName = "Nadia", LastName = "N", Email = Guid.NewGuid().ToString("N") + "@exemple.fr", Password = "secret1", PinCode = "0000" };
            var login = (ParentLoginResponse)(await new ParentServices().CreateUserParent(parent)).MyObject;
            Settings._codeIdParentKey = login.ParentId;
            // The login returns the credentials Base64-encoded as UTF-8 text; the settings hold
            // them decoded.
            Settings._userNameAuth = Encoding.UTF8.GetString(Convert.FromBase64String(login.AuthenticationUsername));
            Settings._passwordAuth = Encoding.UTF8.GetString(Convert.FromBase64String(login.AuthenticationPassword));
            // Uses the first school year of the first cursus, so the list must hold at least one.
            var cursus = (List<CursusYear>)(await new AddChiledServices().GetListCursusYear()).MyObject;
            var added = (ChildActivationCodeViewModel)(await new AddChiledServices().AddChild(new Child
            {
                Age = 9, Photo = "enfant.png", Gender = "Girl", FullName = "Lina", Description = "D", Parent = login.ParentId,
                ModeApp = 1, SchoolYear = cursus[0].SchoolYears[0].Id, ActivationCode = string.Empty
            })).MyObject;
            await new CQrCodeService().ScanQrCodeChild(added.ActivationCode);
            AppHost.Launch();
            Until(() => StaticList.ConfigMaxValue != null && Home.ListChildActive?.Count == 1, "parent home loaded");
            return added.IdChild;
        }

        /// <summary>
        /// Valid only while the parent home is the shown page; on any other page the cast throws.
        /// </summary>
        static PHomeViewModel Home => (PHomeViewModel)AppHost.Shown.BindingContext;

        static async Task<Gift> AddGift(int idChild, string name = "Vélo")
        {
            await Gifts.AddGift(new Gift { Name = name, Cost = 30, StartDate = DateTime.Today, EndDate = DateTime.Today.AddDays(7), ChildId = idChild, Photo = "velo.png" });
            // The newest gift is taken to be the last one listed.
            return (await List<Gift>(Gifts.GetSentReceivedByIdChild(idChild))).Last();
        }

        static async Task<Challenge> AddChallenge(int idChild, string name = "Ranger sa chambre")
        {
            await Challenges.AddChallange(new AddChallengeModel
            {
                Name = name, Photo = "chambre.png", Value = 15, ChildId = idChild, IsActivated = true, Frequency = 0,
                StartDate = DateTime.UtcNow.AddHours(-1), EndDate = DateTime.UtcNow.AddDays(3)
            });
            return (await List<Challenge>(Challenges.GetPToDoByIdChild(idChild))).Last();
        }

        /// <summary>The child buys the gift with credit the parent offered (child side, I10–I12).</summary>
        static async Task TakeGift(int idChild, Gift gift)
        {
            // Credit equal to the cost, here 30, is exactly enough for the child to take the gift.
            await new AddCreditServices().AddCredit(new Credit { ChildId = idChild, FrequencyId = 1, Value = gift.Cost });
            Assert.Equal(HttpStatusCode.OK, (await new CGiftServices().GetTakeGift(gift.Id)).StatusCode);
        }

        /// <summary>The child sends the proof photo of a challenge (child side, I9).</summary>
        static async Task<string> TakeChallenge(Challenge challenge)
        {
            // Three bytes are enough. The proof's content is never read, only the returned path,
            // which the tests compare with the listed proof.
            var upload = await new CCollectionServices().UploadPhoto(new MemoryStream(new byte[] { 1, 2, 3 }), "/tmp/preuve.jpg", "challenges");
            await new CCollectionServices().CollectChallange(new GetChallangeChild { Photo = (string)upload.MyObject, IdChallenge = challenge.Id });
            return (string)upload.MyObject;
        }

        static PMainGiftPage OpenGifts(int idChild)
        {
            Home.GiftCommand.Execute(idChild);
            return Shown<PMainGiftPage>();
        }

        static PMainChallengePage OpenChallenges(int idChild)
        {
            Home.ChallengeCommand.Execute(idChild);
            return Shown<PMainChallengePage>();
        }

        #region Gifts

        [Fact]
        public async Task C1_ParentSeesTheGiftsOfferedWithTheirCount()
        {
            int idChild = await ParentHome();
            var empty = Vm<PGiftSentViewModel>(OpenGifts(idChild));
            Until(() => !empty.IsBusyRefresh, "empty list loaded");
            Assert.False(empty.HasGifSent);
            Assert.Contains(Tree(AppHost.Shown).OfType<Label>(), l => l.Text == "Cadeaux");
            // With no gift yet, no visible add icon is offered. The icon is tapped further down,
            // once a gift exists.
            Assert.DoesNotContain(Tree(AppHost.Shown).OfType<Image>(), i => i.IsVisible && (i.Source as FileImageSource)?.File == "addNew.png");

            // The gift list is read when the page opens, so the test goes home, adds the gift and
            // opens the page again.
            TapIcon(AppHost.Shown, "returnArrow.png");
            Shown<PHomePage>();
            var gift = await AddGift(idChild);
            var page = OpenGifts(idChild);
            var sent = Vm<PGiftSentViewModel>(page);
            var main = (PMainGiftViewModel)page.BindingContext;
            Until(() => sent.HasGifSent && main.SentGiftCount == 1, "sent list and count");
            Assert.Equal(gift.Id, Assert.Single(sent.ListSentGift).Id);
            TapIcon(page, "addNew.png");
            Shown<PAddGiftPage>();
        }

        [Fact]
        public async Task C2_ParentSeesTheGiftsWonAndTheyAreMarkedSeen()
        {
            int idChild = await ParentHome();
            var gift = await AddGift(idChild);
            await TakeGift(idChild, gift);
            Assert.False((await List<Gift>(Gifts.GetGotWonByIdChild(idChild))).Single().IsSeen);

            var page = OpenGifts(idChild);
            var main = (PMainGiftViewModel)page.BindingContext;
            // Index 1 is the won tab. Opening it is what leads the server to mark the gift as
            // seen.
            main.SelectedViewModelIndex = 1;
            var got = Vm<PGiftGotViewModel>(page);
            Until(() => got.HasGiftGot && main.GotGiftCount == 1, "won list and count");
            Assert.True(Assert.Single(got.ListGotGift).Taken);
            // Result blocks inside the poll, and the poll repeats the call until the flag flips.
            Until(() => List<Gift>(Gifts.GetGotWonByIdChild(idChild)).Result.Single().IsSeen, "server marks the gift seen");
        }

        [Fact]
        public async Task C3_ParentAddsAGift()
        {
            int idChild = await ParentHome();
            var page = OpenGifts(idChild);
            Click(page, "Envoyer un cadeau");
            var add = (PAddGiftViewModel)Shown<PAddGiftPage>().BindingContext;
            Until(() => add.ListImageChallenge != null, "form ready");
            add.NameGift = "Console";
            add.AvatarSelected = add.ListImageChallenge[0];
            // ListValues[1] is stored as a cost of 100.
            add.SelectedValue = add.ListValues[1];
            add.SelectedDate = DateTime.Today.AddDays(10);
            // Today, already marked, tapped again: the range keeps both ends.
            add.SelectedDate = DateTime.Today;
            add.AddGift.Execute(null);

            var done = Popup<SingleButtonPopup>();
            Assert.Equal("Proposition de cadeau envoyée", ((BaseViewModel)done.BindingContext).PopupTitle);
            var stored = Assert.Single(await List<Gift>(Gifts.GetSentReceivedByIdChild(idChild)));
            // The ends come out ordered: today first and today+10 last, even though today was
            // picked second.
            Assert.Equal(("Console", 100, DateTime.Today, DateTime.Today.AddDays(10)), (stored.Name, stored.Cost, stored.StartDate, stored.EndDate));
            Until(() => Vm<PGiftSentViewModel>(page).ListSentGift?.Count == 1, "sent list refreshed");
            ((BaseViewModel)done.BindingContext).PopupOkButton.Execute(null);
            Assert.Same(page, Shown<PMainGiftPage>());
        }

        [Fact]
        public async Task C3_AGiftNeedsTitlePhotoAmountAndDeadlineAndItsCostIsCapped()
        {
            int idChild = await ParentHome();
            Click(OpenGifts(idChild), "Envoyer un cadeau");
            var add = (PAddGiftViewModel)Shown<PAddGiftPage>().BindingContext;
            Until(() => add.ListImageChallenge != null, "form ready");

            // Each call tries to save, waits for the toast, then fills only the field just
            // refused. The calls must stay in the order in which the form checks its fields. Two
            // equal messages in a row would let the second wait pass on the first toast.
            void Refused(string message, Action fill)
            {
                add.AddGift.Execute(null);
                Until(() => Toast == message, message);
                fill();
            }
            Refused("Merci d’indiquer un titre explicatif", () => add.NameGift = "Console");
            Refused("Merci de choisir une photo pour une plus grande motivation", () => add.AvatarSelected = add.ListImageChallenge[0]);
            Refused("Merci de choisir le montant", () => add.SliderValue = StaticList.ConfigMaxValue.MaxGift);
            // This fill sets nothing. The deadline is set only after the cap check, just before
            // the save with the network cut.
            Refused("Merci d’indiquer l’échéance", () => { });
            // Starting from the configured maximum, one more step leaves 1000, so the increment
            // never passes the cap.
            add.AddChValue.Execute(null);
            Assert.Equal(1000, add.SliderValue);
            // The network drops while the gift is sent: the parent is told.
            add.SelectedDate = DateTime.Today.AddDays(10);
            // Requests whose path matches the predicate fail as if the network dropped. The
            // refusal's fill clears it, so later calls reach the server again.
            CutOff = path => path == "/gifts/addgift";
            Refused("Un problème est survenu, merci de réessayer", () => CutOff = null);
            // No success popup and nothing stored: a failed send leaves the server unchanged.
            Assert.Empty(Popups);
            Assert.Empty(await List<Gift>(Gifts.GetSentReceivedByIdChild(idChild)));
        }

        [Fact]
        public async Task C4_N5_ParentEditsAGiftWithAPhotoPickedInThePopup()
        {
            int idChild = await ParentHome();
            var gift = await AddGift(idChild);
            var page = OpenGifts(idChild);
            var sent = Vm<PGiftSentViewModel>(page);
            Until(() => sent.HasGifSent, "sent list");
            Select<PGiftSentPage>(page, sent.ListSentGift[0]);
            var editPage = Shown<PUpdateGiftPage>();
            var edit = (PUpdateGiftViewModel)editPage.BindingContext;
            Assert.Equal(("Vélo", 30.0), (edit.NameGift, edit.SliderValue));

            edit.NameGift = "Vélo rouge";
            // One step up, so 30 becomes the 31 checked below.
            edit.AddChValue.Execute(null);
            Tap(editPage, "Choisie");
            var photo = Popup<AddPhotoPopup>();
            Assert.Equal("Photo du cadeau", edit.PopupTitle);
            Tap(photo, "Choisissez du galerie");
            // A photo picked from the gallery shows as a stream image. On save it is uploaded and
            // stored under the gifts files path.
            Until(() => edit.ImagePath is StreamImageSource && Popups.Count == 0, "gallery photo shown");
            edit.AddGift.Execute(null);

            Shown<PMainGiftPage>();
            Assert.Equal("La mise à jour a été effectuée", Toast);
            var stored = Assert.Single(await List<Gift>(Gifts.GetSentReceivedByIdChild(idChild)));
            Assert.Equal(("Vélo rouge", 31), (stored.Name, stored.Cost));
            Assert.StartsWith(AppHost.ApiUrl + "/Files/gifts/", stored.Photo);
        }

        [Fact]
        public async Task C4_ATakenGiftCannotBeEdited()
        {
            int idChild = await ParentHome();
            var gift = await AddGift(idChild);
            var sent = Vm<PGiftSentViewModel>(OpenGifts(idChild));
            Until(() => sent.HasGifSent, "sent list");
            // Taken from the list before the child takes the gift, so this entry still reads as
            // untaken.
            var listed = sent.ListSentGift[0];
            await TakeGift(idChild, gift);

            // Still shown as untaken: the editor opens, but the server refuses the change.
            sent.GifSelected = listed;
            var edit = (PUpdateGiftViewModel)Shown<PUpdateGiftPage>().BindingContext;
            edit.NameGift = "Autre";
            edit.AddGift.Execute(null);
            // Waits for the save to end before checking that the editor stays shown and the won
            // gift keeps its old name.
            Until(() => !edit.IsBusy, "save answered");
            Assert.IsType<PUpdateGiftPage>(AppHost.Shown);
            Assert.Equal("Vélo", (await List<Gift>(Gifts.GetGotWonByIdChild(idChild))).Single().Name);

            // The header's back arrow returns to the gifts; once the list knows it is taken, selecting it opens nothing.
            TapIcon(AppHost.Shown, "returnArrow.png");
            Shown<PMainGiftPage>();
            // Set only on the local item. Once the list sees a taken gift it opens nothing, so the
            // page stays.
            listed.Taken = true;
            sent.GifSelected = listed;
            Assert.IsType<PMainGiftPage>(AppHost.Shown);
        }

        [Fact]
        public async Task C5_ParentDeletesAGift()
        {
            int idChild = await ParentHome();
            await AddGift(idChild, "Livre");
            var sent = Vm<PGiftSentViewModel>(OpenGifts(idChild));
            Until(() => sent.HasGifSent, "sent list");
            // Deletion takes two popups: the first OK opens the confirmation, and the
            // confirmation's OK deletes. Title and body are read between the two.
            sent.DeleteGiftCommand.Execute(sent.ListSentGift[0]);
            sent.PopupOkButton.Execute(null);
            Popup<PConfirmDeleteDrawerPopup>();
            Assert.Equal(("Suppression Cadeau", "Livre"), (sent.PopupTitle, sent.PopupBody));
            sent.PopupOkButton.Execute(null);

            Until(() => Popups.Count == 0 && !sent.HasGifSent, "popups closed and list refreshed");
            Assert.Empty(await List<Gift>(Gifts.GetSentReceivedByIdChild(idChild)));
        }

        [Fact]
        public async Task C6_ParentConfirmsHandingOverAWonGift()
        {
            int idChild = await ParentHome();
            var gift = await AddGift(idChild);
            await TakeGift(idChild, gift);
            var page = OpenGifts(idChild);
            ((PMainGiftViewModel)page.BindingContext).SelectedViewModelIndex = 1;
            var got = Vm<PGiftGotViewModel>(page);
            Until(() => got.HasGiftGot, "won list");
            // The command takes the gift id, not the list item.
            got.ValidateGiftCommand.Execute(gift.Id);
            Assert.Equal("Êtes-vous sûr?", ((BaseViewModel)Popup<SingleButtonPopup>().BindingContext).PopupTitle);
            // The network drops during the confirmation: the parent is told and the popup stays.
            VisualElementExtension.LastToast = null;
            CutOff = path => path == "/gifts/validate";
            Click(Popup<SingleButtonPopup>(), "Merci");
            Until(() => Toast == "Un problème est survenu, merci de réessayer", "failure told");
            CutOff = null;
            // The failed confirmation leaves the popup on top, ready for the retry.
            Popup<SingleButtonPopup>();
            got.PopupOkButton.Execute(null);

            Until(() => Popups.Count == 0 && got.ListGotGift.Single().IsValidated, "popup closed and list refreshed");
            Assert.True((await List<Gift>(Gifts.GetGotWonByIdChild(idChild))).Single().IsValidated);
        }

        #endregion

        #region Challenges

        [Fact]
        public async Task D1_ParentSeesTheChallengesToDo()
        {
            int idChild = await ParentHome();
            var empty = Vm<PChallengeToDoViewModel>(OpenChallenges(idChild));
            Until(() => !empty.IsBusyRefresh, "empty list loaded");
            Assert.False(empty.HasChallengeToDo);

            TapIcon(AppHost.Shown, "returnArrow.png");
            Shown<PHomePage>();
            var challenge = await AddChallenge(idChild);
            var page = OpenChallenges(idChild);
            var toDo = Vm<PChallengeToDoViewModel>(page);
            Until(() => toDo.HasChallengeToDo && ((PMainChallengeViewModel)page.BindingContext).ToDoChallengeCount == 1, "to-do list and count");
            Assert.Equal(challenge.Id, Assert.Single(toDo.ListChallengeToDo).Id);
        }

        [Fact]
        public async Task D2_ParentSeesTheChallengesAwaitingValidation()
        {
            int idChild = await ParentHome();
            var proof = await TakeChallenge(await AddChallenge(idChild));
            var page = OpenChallenges(idChild);
            var main = (PMainChallengeViewModel)page.BindingContext;
            main.SelectedViewModelIndex = 1;
            var toValidate = Vm<PChallangeViewModel>(page);
            Until(() => toValidate.HasChallengeToValidate && main.ToValidateChallengeCount == 1, "to-validate list and count");
            Assert.Equal(proof, Assert.Single(toValidate.ListChallengeToValidate).PhotoProof);
        }

        [Fact]
        public async Task D3_ParentAddsAChallenge()
        {
            int idChild = await ParentHome();
            var page = OpenChallenges(idChild);
            Click(page, "Proposer un challenge");
            var add = (PAddChallangeViewModel)Shown<PAddChallange>().BindingContext;
            Until(() => add.SelectedFrequencyValue != null, "form ready");
            add.NameChallange = "Lire un livre";
            add.AvatarSelected = add.ListImageChallenge[0];
            // ListValues[1] is stored as a value of 15.
            add.SelectValueCommand.Execute(add.ListValues[1]);
            add.SelectedFrequencyValue = add.ListFrequencies[1];
            add.SelectedDate = DateTime.Today.AddDays(5);
            // Today, already marked, tapped again: the range keeps both ends.
            add.SelectedDate = DateTime.Today;
            add.AddChallange.Execute(null);

            var done = Popup<SingleButtonPopup>();
            Assert.Equal("Nouveau challenge lancé", add.PopupTitle);
            var stored = Assert.Single(await List<Challenge>(Challenges.GetPToDoByIdChild(idChild)));
            // Only the date part of the end is compared, because the stored end carries a time.
            Assert.Equal(("Lire un livre", 15, DateTime.Today.AddDays(5)), (stored.Name, stored.Value, stored.EndDate.Date));
            Until(() => Vm<PChallengeToDoViewModel>(page).ListChallengeToDo?.Count == 1, "to-do list refreshed");
            add.PopupOkButton.Execute(null);
            Assert.Same(page, Shown<PMainChallengePage>());
        }

        [Fact]
        public async Task D3_AChallengeNeedsTitlePhotoAmountDeadlineAndAValueWithinTheCap()
        {
            int idChild = await ParentHome();
            Click(OpenChallenges(idChild), "Proposer un challenge");
            var add = (PAddChallangeViewModel)Shown<PAddChallange>().BindingContext;
            Until(() => add.SelectedFrequencyValue != null, "form ready");

            // Same order rule as the gift form: each refusal's fill clears the cause of that
            // refusal and nothing else.
            void Refused(string message, Action fill)
            {
                add.AddChallange.Execute(null);
                Until(() => Toast == message, message);
                fill();
            }
            Refused("Merci d’indiquer un titre explicatif", () => add.NameChallange = "Lire");
            Refused("Merci de choisir une photo pour une plus grande motivation", () => add.AvatarSelected = add.ListImageChallenge[0]);
            // 21 is above the challenge cap of 20, so the next save must report the cap.
            Refused("Merci de choisir le montant ", () => add.SliderValue = 21);
            Refused("La récompense pour le challenge ne peut pas dépasser 20 crédits", () => add.SliderValue = 20);
            Refused("Merci d’indiquer l’échéance", () => { });
            // At 20, one more step stays at 20.
            add.AddChValue.Execute(null);
            Assert.Equal(20, add.SliderValue);
            // The network drops while the challenge is sent: the parent is told.
            add.SelectedDate = DateTime.Today.AddDays(5);
            CutOff = path => path == "/challenges/addchallenge";
            Refused("Un problème est survenu, merci de réessayer", () => CutOff = null);
            Assert.Empty(Popups);
            Assert.Empty(await List<Challenge>(Challenges.GetPToDoByIdChild(idChild)));
        }

        [Fact]
        public async Task D4_ParentEditsAChallenge()
        {
            int idChild = await ParentHome();
            await AddChallenge(idChild);
            var page = OpenChallenges(idChild);
            var toDo = Vm<PChallengeToDoViewModel>(page);
            Until(() => toDo.HasChallengeToDo, "to-do list");
            var listed = toDo.ListChallengeToDo[0];
            Select<PChallengeToDoPage>(page, listed);
            var edit = (PEditChallengeViewModel)Shown<PEditChallengePage>().BindingContext;
            Assert.Equal(("Ranger sa chambre", 15), (edit.NameChallange, edit.SliderValue));

            edit.NameChallange = "Ranger le salon";
            // One step down, so 15 becomes the 14 checked below.
            edit.SubChValue.Execute(null);
            edit.SelectedDate = DateTime.Today.AddDays(6);
            edit.EditChallenge.Execute(null);

            Shown<PMainChallengePage>();
            Assert.Equal("La mise à jour a été effectuée", Toast);
            var stored = Assert.Single(await List<Challenge>(Challenges.GetPToDoByIdChild(idChild)));
            Assert.Equal(("Ranger le salon", 14, DateTime.Today.AddDays(6)), (stored.Name, stored.Value, stored.EndDate.Date));
            // The editor renamed the listed item itself: wait for the list read again.
            Until(() => toDo.ListChallengeToDo[0] != listed && toDo.ListChallengeToDo[0].Name == "Ranger le salon", "to-do list refreshed");

            // Opened again, the editor's back arrow returns to the challenges.
            Select<PChallengeToDoPage>(page, toDo.ListChallengeToDo[0]);
            TapIcon(Shown<PEditChallengePage>(), "returnArrow.png");
            Shown<PMainChallengePage>();
        }

        [Fact]
        public async Task D5_ParentDeletesAChallenge()
        {
            int idChild = await ParentHome();
            await AddChallenge(idChild, "Faire la vaisselle");
            var toDo = Vm<PChallengeToDoViewModel>(OpenChallenges(idChild));
            Until(() => toDo.HasChallengeToDo, "to-do list");
            toDo.DeleteChallengeCommand.Execute(toDo.ListChallengeToDo[0]);
            Popup<PDeleteDrawerPopup>();
            toDo.PopupOkButton.Execute(null);
            Popup<PConfirmDeleteDrawerPopup>();
            Assert.Equal(("Suppression Challenge", "Faire la vaisselle"), (toDo.PopupTitle, toDo.PopupBody));
            toDo.PopupOkButton.Execute(null);

            Until(() => Popups.Count == 0 && !toDo.HasChallengeToDo, "popups closed and list refreshed");
            Assert.Empty(await List<Challenge>(Challenges.GetPToDoByIdChild(idChild)));
        }

        [Fact]
        public async Task D6_ParentValidatesACompletedChallenge()
        {
            int idChild = await ParentHome();
            var challenge = await AddChallenge(idChild);
            await TakeChallenge(challenge);
            var page = OpenChallenges(idChild);
            ((PMainChallengeViewModel)page.BindingContext).SelectedViewModelIndex = 1;
            var toValidate = Vm<PChallangeViewModel>(page);
            Until(() => toValidate.HasChallengeToValidate, "to-validate list");
            toValidate.PopUpValidateChallenge.Execute(toValidate.ListChallengeToValidate[0]);
            Popup<PValidateChallengePopup>();
            // PopupValue is compared as a long.
            Assert.Equal(("En attente d’approbation !", "Ranger sa chambre", 15L), (toValidate.PopupTitle, toValidate.PopupName, toValidate.PopupValue));
            toValidate.PopupOkButton.Execute(null);

            Until(() => Toast == "La mise à jour a été effectuée" && !toValidate.HasChallengeToValidate, "validated and lists refreshed");
            Assert.Empty(Popups);
            var home = (ChildHome)(await new GetChildServices().GetChildHomeById(idChild)).MyObject;
            // Starting from zero, validating a challenge worth 15 credits adds 15 to both the
            // balance and the credits won.
            Assert.Equal((15, 15), (home.Balance, home.CreditWon));
        }

        #endregion

        #region Credits

        /// <summary>Opens the child card menu and taps "offer credit", as the parent home does.</summary>
        static PAddCreditViewModel OpenOfferCredit()
        {
            Home.MenuChildCommand.Execute(Home.ListChildActive[0]);
            var menu = Popup<PMenuChildPopup>();
            // GetMethod finds the private tap handler by name. If the handler is renamed, it
            // returns null and the Invoke throws, so this string must follow the handler's name.
            typeof(PMenuChildPopup).GetMethod("OfferCredit_Tapped", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(menu, new object[] { menu, EventArgs.Empty });
            return (PAddCreditViewModel)Popup<PAddCreditPopup>().BindingContext;
        }

        [Fact]
        public async Task E1_ParentOffersFreeCredit()
        {
            int idChild = await ParentHome();
            var credit = OpenOfferCredit();
            // Five steps from zero offer 5 credits.
            for (int i = 0; i < 5; i++)
                credit.AddChValue.Execute(null);
            credit.AddCredit.Execute(null);

            Until(() => Toast == "Crédit envoyé" && Popups.Count == 0, "credit sent and popup closed");
            var child = (ChildHome)(await new GetChildServices().GetChildHomeById(idChild)).MyObject;
            Assert.Equal((5, "5"), (child.Balance, child.LastFreeCredit));
        }

        [Fact]
        public async Task E1_FreeCreditOfZeroOrAboveTheDailyCapIsRefused()
        {
            int idChild = await ParentHome();
            var credit = OpenOfferCredit();
            // Zero is refused inside the popup itself, before any request, so no wait is needed.
            credit.AddCredit.Execute(null);
            Assert.Equal("Merci d’entrer un montant entre 1 et 40 crédit", credit.ErrorMsg);
            Assert.True(credit.IsVisibleError);

            // Forty-five steps stop at the daily cap of 40.
            for (int i = 0; i < 45; i++)
                credit.AddChValue.Execute(null);
            Assert.Equal(40, credit.SliderValue);
            credit.AddCredit.Execute(null);
            Until(() => Popups.Count == 0, "first credit sent");

            credit = OpenOfferCredit();
            // One more credit on the same day is refused by the server. The popup stays open and
            // the balance stays at 40.
            credit.AddChValue.Execute(null);
            credit.AddCredit.Execute(null);
            Until(() => credit.IsVisibleError, "daily cap reached");
            Assert.Equal("Vous pouvez offrir maximum 40 crédits par jour", credit.ErrorMsg);
            Assert.IsType<PAddCreditPopup>(Popups.Last());
            Assert.Equal(40, ((ChildHome)(await new GetChildServices().GetChildHomeById(idChild)).MyObject).Balance);
        }

        [Fact]
        public async Task E2_ChildIsToldOnceAboutFreeCredit()
        {
            int idChild = await ParentHome();

            // The child's linked device, on its home; then the parent offers credit and the child pulls to refresh.
            Settings._childIdKey = idChild;
            AppHost.GrantAllPermissions();
            AppHost.Launch();
            Until(() => StaticList.CurrentChildSession?.Id == idChild, "child home loaded");
            Quiet();
            await new AddCreditServices().AddCredit(new Credit { ChildId = idChild, FrequencyId = 1, Value = 7 });
            // The refresh reads the new credit and raises the notice.
            PullToRefresh(Tree(AppHost.Shown).OfType<CHomePage>().Single());
            var notice = (CFreeCreditPopupViewModel)Popup<CFreeCreditPopup>().BindingContext;
            Assert.Equal("7", notice.Credit);
            Assert.Equal(7, StaticList.ChildBalance);
            notice.ClosePopupCommand.Execute(null);
            Until(() => Popups.Count == 0, "notice closed");
            // Closing the notice stores the id of the last free credit as seen, so the relaunch
            // below must not show the notice again.
            Assert.Equal(StaticList.CurrentChildSession.LastFreeCreditId, Settings._LastFreeCreditSeenId);

            // Clearing the session makes the next wait see a fresh load, not the session from
            // before the relaunch.
            StaticList.CurrentChildSession = null;
            AppHost.Launch();
            Until(() => StaticList.CurrentChildSession != null, "child home loaded again");
            // The absence of a popup cannot be awaited. The pause leaves time for the notice to
            // open if it were going to be shown again.
            Thread.Sleep(300);
            Assert.DoesNotContain(Popups, p => p is CFreeCreditPopup);
        }

        #endregion
    }
}
