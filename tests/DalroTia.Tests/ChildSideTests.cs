using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using CommonServiceLocator;
using DalroTia.Models;
using DalroTia.Services;
using DalroTia.Utils;
using DalroTia.ViewModels;
using DalroTia.Views;
using DalroTia.Views.BottomPopup;
using DalroTia.Views.PopUpAnimation;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

using static DalroTia.Tests.AppHost;

namespace DalroTia.Tests
{
    /// <summary>The child side (I1–I20) and its local sync (M1–M8), run from the pages the app opens.</summary>
    public class ChildSideTests
    {
        static ISQLiteServices Sqlite => ServiceLocator.Current.GetInstance<ISQLiteServices>();
        /// <summary>
        /// This is the child id stored on the device. It reads 0 while the device is linked to no
        /// child.
        /// </summary>
        static int Id => Settings._childIdKey;

        /// <summary>
        /// This polls up to 100 times, 100 ms apart, for about 10 s. The final check fails with the
        /// condition's source text as the message.
        /// </summary>
        static async Task Until(Func<bool> condition, [CallerArgumentExpression("condition")] string what = null)
        {
            for (int i = 0; i < 100 && !condition(); i++)
                await Task.Delay(100);
            Assert.True(condition(), what);
        }

        /// <summary>Runs a step on the device's data while no sync rewrites it, as the app's own writers do.</summary>
        static async Task Gated(Func<Task> step)
        {
            // The release is in finally, so a failing step still frees the gate. Otherwise every
            // later sync and test would wait on it forever.
            await StaticList.SyncGate.WaitAsync();
            try { await step(); }
            finally { StaticList.SyncGate.Release(); }
        }

        static async Task<T> Shown<T>() where T : Page
        {
            await Until(() => AppHost.Shown is T, typeof(T).Name);
            return (T)AppHost.Shown;
        }

        /// <summary>The view model of the popup of type P once it shows.</summary>
        static async Task<VM> Popup<P, VM>() where P : PopupPage
        {
            await Until(() => Popups.OfType<P>().Any(), typeof(P).Name);
            return (VM)Popups.OfType<P>().First().BindingContext;
        }

        /// <summary>The first view model of type T bound in the page on top (a tab, a section).</summary>
        static T Model<T>() where T : class => Tree(AppHost.Shown).Select(e => e.BindingContext).OfType<T>().First();

        static async Task<ChildHome> ServerHome() => (ChildHome)(await new GetChildServices().GetChildHomeById(Id)).MyObject;

        /// <summary>A parent account and one child on the server, added as the parent side does.</summary>
        static async Task<ChildActivationCodeViewModel> ServerChild(int freeCredit)
        {
            var login = (ParentLoginResponse)(await new ParentServices().CreateUserParent(new Parent
            {
                FirstName = "Nadia", LastName = "N", Email = Guid.NewGuid().ToString("N") + "@exemple.fr", Password = "secret1", PinCode = "1234"
            })).MyObject;
            // The server sends the credentials as base64, and they are stored decoded as UTF-8 for
            // later requests.
            Settings._userNameAuth = System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(login.AuthenticationUsername));
            Settings._passwordAuth = System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(login.AuthenticationPassword));
            var cursus = (List<CursusYear>)(await new AddChiledServices().GetListCursusYear()).MyObject;
            var added = (ChildActivationCodeViewModel)(await new AddChiledServices().AddChild(new Child
            {
                Age = 9, Photo = "enfant.png", Gender = "Girl", FullName = "Lina", Description = "", Parent = login.ParentId,
                ModeApp = 1, SchoolYear = cursus[0].SchoolYears[0].Id, ActivationCode = string.Empty
            })).MyObject;
            // With zero, no credit is added at all.
            if (freeCredit > 0)
                await new AddCreditServices().AddCredit(new Credit { ChildId = added.IdChild, FrequencyId = 1, Value = freeCredit });
            return added;
        }

        /// <summary>
        /// The challenge started three days ago. A negative daysLeft gives one that has already
        /// ended, which the child sees as archived.
        /// </summary>
        static async Task AddChallenge(int idChild, string name, int daysLeft = 2)
        {
            await new PChallengesServices().AddChallange(new AddChallengeModel
            {
                Name = name, Photo = "defi.png", Value = 15, ChildId = idChild, IsActivated = true, Frequency = 0,
                StartDate = DateTime.UtcNow.AddDays(-3), EndDate = DateTime.UtcNow.AddDays(daysLeft)
            });
        }

        static Task AddGift(int idChild, string name, int cost) => new AddGiftServices().AddGift(new Gift
        {
            Name = name, Cost = cost, StartDate = DateTime.Now, EndDate = DateTime.Now.AddDays(7), ChildId = idChild, Photo = "cadeau.png"
        });

        /// <summary>One quiz session answered on the server, all right but the first (19 × 2 credits, level 2), as another device would.</summary>
        static async Task AnswerOnServer(int idChild)
        {
            var quiz = new CQuestionService();
            var session = ((List<SessionQuestions>)(await quiz.GetSessionsByChild(idChild)).MyObject).First();
            await quiz.GPostAnswersChild(new SessionResponseChild
            {
                IdChild = idChild, IdSubject = session.IdSubject, DateCreation = DateTime.Now,
                Answers = session.Questions.Select((q, i) => new Answer { IdQuestion = q.Id, IdProposition = q.Propositions.First(p => p.IsCorrect == (i > 0)).Id }).ToList()
            });
        }

        /// <summary>The role choice page of a fresh install with an emptied local database.</summary>
        static async Task<ParentChildChoicePage> FreshChoice()
        {
            // The view models of an earlier test, which listen to the same messages, are collected: only once
            // the new app has replaced the old one, whose pages still hold them.
            AppHost.FreshInstall();
            var page = (ParentChildChoicePage)AppHost.Launch();
            // The collect, wait for finalizers, collect order lets objects that are only freed
            // after finalizers ran be collected by the second pass.
            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();
            // Emptied once a sync the earlier test left running has ended, as the logout's wipe is.
            await Gated(async () =>
            {
                await Sqlite.DeleteDataBase();
                // DeleteDataBase keeps the propositions and answers: rows another class stored there under
                // the same ids (LocalRulesTests) would join the questions this test downloads.
                await GalleTecLiteDB.Current.Database.DeleteAllAsync<Proposition>();
                await GalleTecLiteDB.Current.Database.DeleteAllAsync<Answer>();
            });
            // The static session of an earlier test would otherwise carry over into this one.
            StaticList.CurrentChildSession = null;
            return page;
        }

        static async Task<CScanQrViewModel> ScanPage(ParentChildChoicePage choice)
        {
            choice.ChildApp(null, EventArgs.Empty);
            return (CScanQrViewModel)(await Shown<CScanQrPage>()).BindingContext;
        }

        /// <summary>I1 and I2: a device activated with its typed code, on the child home once loaded.</summary>
        static async Task<CHomeViewModel> ChildHome(int freeCredit = 0, Func<int, Task> arrange = null)
        {
            var choice = await FreshChoice();
            var child = await ServerChild(freeCredit);
            if (arrange != null)
                await arrange(child.IdChild);
            AppHost.GrantAllPermissions();
            var scan = await ScanPage(choice);
            scan.QrCodeEntry = child.ActivationCode;
            Run(scan.CheckQrCode);
            await Shown<CHomeMainPage>();
            var home = Model<CHomeViewModel>();
            // CurrentTime is the last field GetInfo sets before the online lists.
            await Until(() => home.ChildParent?.Id == child.IdChild && home.CurrentTime != null);
            return home;
        }

        [Fact]
        public async Task I1_ChildRoleOpensTheScanPageOrTheHomeOfALinkedDevice()
        {
            await ScanPage(await FreshChoice());

            var choice = await FreshChoice();
            // Any stored child id counts as linked here. The first tap still stops at the
            // permission page until permissions are granted.
            Settings._childIdKey = 3;
            choice.ChildApp(null, EventArgs.Empty);
            await Shown<PermissionStartPage>();
            AppHost.GrantAllPermissions();
            choice.ChildApp(null, EventArgs.Empty);
            await Shown<CHomeMainPage>();
        }

        [Fact]
        public async Task I2_M3_M4_TheActivationCodeLinksTheDeviceAndPullsItsData()
        {
            await ChildHome();
            Assert.True(Settings._IsChildSession);
            await Gated(async () =>
            {
                Assert.Equal("Lina", (await Sqlite.GetChild(Id)).FullName);
                Assert.Equal(20, (await Sqlite.GetChildQuestionsSession(await Sqlite.ChooseChildSession())).Count);
                Assert.Equal(21, (await Sqlite.GetChildTimesConfig()).Count);
            });
        }

        [Fact]
        public async Task I2_AScannedQrCodeLinksTheDeviceAndAnUnknownCodeDoesNot()
        {
            var choice = await FreshChoice();
            var child = await ServerChild(0);
            var scan = await ScanPage(choice);
            // An unknown code leaves the id at 0.
            scan.QrCodeEntry = "INCONNU";
            Run(scan.CheckQrCode);
            await Until(() => Toast == "Code d'activation invalide");
            Assert.Equal(0, Id);

            Run(scan.ScanQrCode);
            var scanner = Assert.IsType<ScanPopupPage>(Popups.Last()).FindByName<ZXing.Net.Mobile.Forms.ZXingScannerView>("scanView");
            scanner.RaiseScanResult(new ZXing.Result(child.ActivationCode, null, null, ZXing.BarcodeFormat.QR_CODE));
            // Permissions were never granted in this test, so a valid scan lands on the permission
            // page, not the home.
            await Shown<PermissionStartPage>();
            Assert.Equal(child.IdChild, Id);
        }

        [Fact]
        public async Task I3_TheChildHomeShowsBalanceAveragesSlotChallengesAndGifts()
        {
            var home = await ChildHome(30, async id =>
            {
                await AddChallenge(id, "Ranger sa chambre");
                await AddGift(id, "Livre", 25);
                await AnswerOnServer(id);
            });
            // Thirty free credits plus 19 right answers at 2 each: 30 + 38 = 68. The home, the
            // switch and the shared balance must all show it.
            Assert.True(home.ChildParent.Balance == 68 && home.EnabledSwitch && StaticList.ChildBalance == 68);
            Assert.Equal(("1234", "AutoPilot"), (Settings._PinCodeParent, Settings._ModeApp));
            // Nineteen right answers out of 20 make an average of 95.
            Assert.Equal(95, Assert.Single(home.ListBestAverageProgram).Average);
            Assert.Equal("95", home.ProgressValueText);
            await Until(() => home.ListChallengeKid.Count == 1 && home.LastGift?.Name == "Livre");
            Assert.Equal("Ranger sa chambre", home.ListChallengeKid[0].Name);

            // A refresh whose challenge and gift requests are cut on the way keeps what the home shows.
            bool Cut(string path) => path == "/challenges/getchildchallenges" || path == "/gifts/getchildgifts";
            // This counts the cut requests already sent, so the wait below sees both new ones
            // attempted.
            int sent = Requests.Count(Cut);
            CutOff = Cut;
            try
            {
                PullToRefresh(Tree(AppHost.Shown).OfType<CHomePage>().Single());
                await Until(() => Requests.Count(Cut) == sent + 2);
            }
            finally
            {
                CutOff = null;
            }
            // Both requests failed, yet the gift shown before the refresh is kept.
            Assert.Equal("Livre", home.LastGift?.Name);
        }

        [Fact]
        public async Task I4_TheLoveMessageStaysHiddenOnceDismissedUntilANewOneArrives()
        {
            var send = new AddChiledServices();
            var home = await ChildHome(arrange: id => send.SendLoveMessage(new LoveMessageModel { IdChild = id, Message = "Bravo ma puce" }));
            Assert.Equal("Bravo ma puce", home.LoveMessage);
            Run(home.LoveMessageCommand);
            await home.GetInfo();
            // Once dismissed, a reload of the same message shows nothing.
            Assert.Equal(string.Empty, home.LoveMessage);

            await send.SendLoveMessage(new LoveMessageModel { IdChild = Id, Message = "Je t'aime" });
            // The new message only shows after the local data is refreshed from the server.
            await ServiceLocator.Current.GetInstance<IWatchDogServices>().UpdateLocalChildData(Id);
            await home.GetInfo();
            Assert.Equal("Je t'aime", home.LoveMessage);
        }

        [Fact]
        public async Task I5_CreditBecomesFunTimeAndTheAppGoesToTheBackground()
        {
            var home = await ChildHome(30, id => new ModeServices().UpdateChildlModeApp(id, 3));
            Run(home.SwitchStatusCommand);
            var funTime = await Popup<CFunTimePopup, CFunTimePopupViewModel>();
            // The worked example: 30 credits buy 15 minutes, and holiday mode triples that to 45.
            Assert.Equal(45, funTime.FunTimeConvert.TimeMinutes); // 30 credits: 15 minutes, times 3 on holiday

            Run(funTime.DoneCommand);
            await Until(() => Settings._StatusInitSwitch && Popups.Count == 0);
            // The range allows for the time that passes between confirming and this check, so 44
            // to 45 minutes remain.
            Assert.InRange((DateTime.Parse(Settings._DateEndUseApps) - DateTime.Now).TotalMinutes, 44, 45);
            Assert.False(Settings._IsUpdatedTimeWon);
            // A main intent started on the device is what sends the app to the background.
            Assert.Contains(Android.App.AndroidSystem.StartedActivities, a => a.Intent.Action == Android.Content.Intent.ActionMain);

            // With a balance of 0, the switch opens the disabled popup instead.
            home.ChildParent.Balance = 0;
            Run(home.SwitchStatusCommand);
            await Popup<CFunTimeDisabledPopup, object>();
        }

        [Fact]
        public async Task I6_I7_TheHomeWelcomesBackAfterFunTimeAndRewardsTheScreenOff()
        {
            // 38 credits won in a quiz; on holiday (coefficient 3), 30 minutes of fun time cost 20 of them.
            var home = await ChildHome(0, async id => { await AnswerOnServer(id); await new ModeServices().UpdateChildlModeApp(id, 3); });
            var service = AndroidHeadTests.ConnectService();
            // The fun time the home started (I5) ended a minute ago; the next restricted app records it.
            var end = DateTime.Now.AddMinutes(-1);
            // The fun time started 30 minutes before its end, so the time spent is 30 minutes.
            Settings._DateStartUseApps = end.AddMinutes(-30).ToString();
            Settings._DateEndUseApps = end.ToString();
            Settings._StatusInitSwitch = true;
            AndroidHeadTests.Event(service, AndroidHeadTests.Game, AndroidHeadTests.GameActivity);
            var back = await Popup<CFunTimeHomePopup, CFunTimeGoBackPopupViewModel>();
            Assert.Equal((20, 30), (back.CreditSpent, back.TimeSpent));

            // 30 minutes with the screen off: one credit per _CoOffline (3) minutes.
            Android.App.AndroidSystem.Broadcast(new Android.Content.Intent(Android.Content.Intent.ActionScreenOff));
            // This runs the looper through 30 minutes of device time while the screen is off.
            Android.OS.Looper.MainLooper.RunFor(30 * 60000);
            Android.App.AndroidSystem.Broadcast(new Android.Content.Intent(Android.Content.Intent.ActionScreenOn));
            var off = await Popup<CScrenOffLinePopup, CScrenOffLinePopupViewModel>();
            // Thirty minutes with the screen off, at one credit per 3 minutes, give 10 credits.
            Assert.Equal((30, 10), (off.TimeMinutes, off.CreditWon));
            // The balance is 38 won in the quiz, minus 20 spent on fun time, plus 10 won with the
            // screen off: 38 − 20 + 10 = 28. The server must agree with the device.
            await Until(() => home.ChildParent.Balance == 28);
            Assert.Equal(28, (await ServerHome()).Balance);

            // The child closes them from the top; "Merci" resets what they showed.
            while (Popups.LastOrDefault() is PopupPage top && (top is CScrenOffLinePopup || top is CFunTimeHomePopup))
            {
                Click(top, "Merci");
                await Until(() => Popups.LastOrDefault() != top);
            }
            // Clicking "Merci" resets the four counters the popups showed.
            Assert.Equal(new[] { 0, 0, 0, 0 }, new[] { Settings._CoinsSpend, Settings._TimeSpend, Settings._CoinsWonOffLine, Settings._TimeOffLine });
        }

        [Fact]
        public async Task I8_I9_TheChildSeesItsChallengesAndSendsAPhotoProof()
        {
            var home = await ChildHome(arrange: async id =>
            {
                await AddChallenge(id, "Ranger sa chambre");
                await AddChallenge(id, "Arroser les plantes", daysLeft: -1);
            });
            Run(home.ViewAllChallengeCommand);
            var main = (CMainChallengeViewModel)(await Shown<CMainChallengePage>()).BindingContext;
            var received = Model<CChallengeReceivedViewModel>();
            await Until(() => received.HasChallengeReceived);
            var challenge = Assert.Single(received.ListChallengeReceived);
            Assert.Equal("Ranger sa chambre", challenge.Name);
            main.SelectedViewModelIndex = 1;
            var archived = Model<CChallengeArchivedViewModel>();
            await Until(() => archived.HasChallengeArchive);
            Assert.Equal("Arroser les plantes", Assert.Single(archived.ListChallengeArchive).Name);

            Run(received.SelectChallengeCommand, challenge);
            var collect = (CCollectChallangeViewModel)(await Shown<CCollectChallengePage>()).BindingContext;
            Assert.Same(challenge, collect.ChallengeToDo);
            // With the camera refused, taking a photo gives no valid photo. The answer is restored
            // and the permission state reset for the gallery below.
            Permissions.RequestAnswer = PermissionStatus.Denied;
            Run(collect.TakePhotoCommand);
            Permissions.RequestAnswer = PermissionStatus.Granted;
            Permissions.Reset();
            Assert.False(collect.IsValidPhoto);
            Run(collect.PickPhotoCommand);
            await Until(() => collect.IsValidPhoto);
            Run(collect.ConfirmChallengeCommand);
            await Popup<CRealizationChallengePopup, object>();
            Assert.Equal(("Bien joué !", "Challenge envoyé"), (collect.PopupTitle, collect.PopupBody));
            var sent = Assert.Single((List<Challenge>)(await new PChallengesServices().GetPToValidateByIdChild(Id)).MyObject);
            Assert.StartsWith(AppHost.ApiUrl + "/Files/challenges/", sent.PhotoProof);

            Run(collect.PopupOkButton);
            await Until(() => AppHost.Shown is CMainChallengePage && Popups.Count == 0);
            // Once taken, a tap opens nothing.
            await Until(() => received.ListChallengeReceived.Single().Taken);
            // A challenge already taken must not open the collect page again.
            Run(received.SelectChallengeCommand, received.ListChallengeReceived.Single());
            Assert.IsType<CMainChallengePage>(AppHost.Shown);

            // A challenge the parent removes while the child sends its proof is not shown as sent.
            await AddChallenge(Id, "Faire ses devoirs");
            PullToRefresh(Tree(AppHost.Shown).OfType<CChallengeReceivedPage>().Single());
            await Until(() => received.ListChallengeReceived.Count == 2);
            var removed = received.ListChallengeReceived.Single(c => c.Name == "Faire ses devoirs");
            Run(received.SelectChallengeCommand, removed);
            var collectPage = await Shown<CCollectChallengePage>();
            collect = (CCollectChallangeViewModel)collectPage.BindingContext;
            // The tap goes to the Frame that holds the gallery label, not the label itself.
            Tap(Tree(collectPage).OfType<Label>().First(l => l.Text == "Choisir à partir de la galerie").Parent, e => e is Frame);
            await Until(() => collect.IsValidPhoto);
            // The challenge is removed after the photo is picked and before it is sent.
            await new PChallengesServices().RemoveChallange(removed.Id);
            Click(collectPage, "Envoyer");
            await Until(() => !collect.IsBusy);
            // With the challenge gone on the server, no success popup appears.
            Assert.Empty(Popups);
            TapIcon(AppHost.Shown, "returnArrow.png");
            await Shown<CMainChallengePage>();

            // Once the parent validates the last one, the received tab is empty.
            await new PChallengesServices().ValidateChallengeByParent(challenge.Id);
            PullToRefresh(Tree(AppHost.Shown).OfType<CChallengeReceivedPage>().Single());
            await Until(() => !received.HasChallengeReceived && received.ListChallengeReceived.Count == 0);
        }

        /// <summary>Opens the gifts from the home; returns the received tab once its list has loaded.</summary>
        static async Task<CGiftReceivedViewModel> Gifts(CHomeViewModel home)
        {
            Run(home.GiftCommand);
            await Shown<CMainGiftPage>();
            var received = Model<CGiftReceivedViewModel>();
            await Until(() => received.HasGiftReceived);
            return received;
        }

        [Fact]
        public async Task I10_TheChildSeesReceivedAndWonGifts()
        {
            var home = await ChildHome(30, async id =>
            {
                var gifts = new CGiftServices();
                async Task<int> Offered() => ((List<GiftChild>)(await gifts.GetSentReceivedByIdChild(id)).MyObject).Single().Id;
                await AddGift(id, "Ballon", 10);
                // The first gift is taken and so shows as won. The second has 5 put toward it and
                // stays received.
                await gifts.GetTakeGift(await Offered());
                await AddGift(id, "Livre", 25);
                await gifts.NegociateValueGift(5, await Offered());
            });
            var received = await Gifts(home);
            var main = (CMainGiftViewModel)AppHost.Shown.BindingContext;
            Assert.Equal("Lina", main.ChildName);
            var livre = Assert.Single(received.ListGiftReceived);
            Assert.Equal(("Livre", 25, 5, "6 jours"), (livre.Name, livre.Cost, livre.WalletValue, livre.DurationText));

            main.SelectedViewModelIndex = 1;
            var won = Model<CGiftWonViewModel>();
            await Until(() => won.HasGiftWon);
            Assert.Equal(("Ballon", "0 minute"), (Assert.Single(won.ListGiftWon).Name, won.ListGiftWon[0].WonDurationText));
        }

        [Fact]
        public async Task I11_TheChildBuysAGiftItCanAffordOnly()
        {
            var home = await ChildHome(30, async id => { await AddGift(id, "Livre", 25); await AddGift(id, "Vélo", 40); });
            var received = await Gifts(home);
            // The 40-credit gift costs more than the balance of 30, so only the toast follows and
            // nothing is bought.
            received.BuyGiftasync(received.ListGiftReceived.Single(g => g.Name == "Vélo").Id);
            await Until(() => Toast == "You dont have enough sold");

            received.BuyGiftasync(received.ListGiftReceived.Single(g => g.Name == "Livre").Id);
            await Popup<SingleButtonPopup, object>();
            Assert.Equal("Félicitations ! Cadeau bien mérité", received.PopupTitle);
            // Buying the 25-credit gift from a balance of 30 leaves 5. The shared balance, the
            // local row and the server must all agree.
            Assert.Equal((5, 5, 5), (StaticList.ChildBalance, (await Sqlite.GetChild(Id)).Balance, (await ServerHome()).Balance));
            await Until(() => received.ListGiftReceived.Count == 1 && received.ListGiftReceived[0].Name == "Vélo");
        }

        [Fact]
        public async Task I12_TheChildSavesCreditTowardAGiftButNotZero()
        {
            var home = await ChildHome(30, id => AddGift(id, "Livre", 25));
            var received = await Gifts(home);
            var livre = received.ListGiftReceived.Single();
            Run(received.NegociateGift, livre);
            for (int i = 0; i < 7; i++)
                Run(received.AddNegoValue, livre);
            // Seven steps up stop at the gift's cost of 25, never past it.
            Assert.Equal(25, livre.NegociateValue); // up to the remaining cost
            for (int i = 0; i < 3; i++)
                Run(received.SubNegoValue, livre);
            // Stepping the amount up and down sends nothing. The server's wallet stays 0 until the
            // amount is confirmed.
            Assert.Equal(0, Assert.Single((List<GiftChild>)(await new CGiftServices().GetSentReceivedByIdChild(Id)).MyObject).WalletValue);

            Run(received.NegociateGift, livre);
            await Popup<SingleButtonPopup, object>();
            // Three steps down from 25 leave 10 to save, taken from the balance: 30 − 10 = 20.
            Assert.Equal(("10 galletecs épargnés", "Bravo! Tes efforts vont payer "), (received.PopupTitle, received.PopupBody));
            Assert.Equal((20, 20), (StaticList.ChildBalance, (await ServerHome()).Balance));
            await Until(() => received.ListGiftReceived.Single().WalletValue == 10);

            // Bought with what is saved, the last gift leaves the home.
            await Until(() => home.LastGift?.Name == "Livre");
            Run(received.BuyGift, livre.Id);
            await Until(() => home.LastGift == null && home.ListGiftKid.Count == 0);
        }

        [Fact]
        public async Task I13_TheGalaxyShowsThePlanetsReachedAndItsDetailOpensOnTheLast()
        {
            // The 30 free credits plus 38 from the quiz make 68.
            await ChildHome(30, AnswerOnServer); // 68 credits won: Mercure and Vénus
            var galaxy = Model<CGalaxyViewModel>();
            await Until(() => galaxy.MainPlanets != null);
            Assert.Equal(11, galaxy.MainPlanets.Count);
            Assert.Equal(2, galaxy.MainPlanets.Count(p => p.IsLocked));

            Run(galaxy.ShowDetailCommand);
            var detail = (CGalaxyDetailViewModel)(await Shown<CGalaxyDetailView>()).BindingContext;
            // The index is set after the list: wait for it to leave the first planet.
            await Until(() => detail.ListMainPlanet != null && detail.IndexCurrennItem > 0);
            Assert.Equal("Vénus", detail.ListMainPlanet[detail.IndexCurrennItem].Name);
        }

        [Fact]
        public async Task I14_I15_M7_AQuizSessionIsAnsweredCreditedAndSent()
        {
            var home = await ChildHome();
            var homePage = Tree(AppHost.Shown).OfType<CHomePage>().Single();
            CQuestionsPage page = null;
            // Tapped while no sync is rewriting the sessions, with answers kept from before that the server refuses.
            await Gated(async () =>
            {
                // A row with child id −1 is refused by the server. It must stay on the device
                // while the quiz's own answers are sent and removed.
                await Sqlite.InsertChildResponsesSession(new SessionResponseChild { IdChild = -1, DateCreation = DateTime.Now, Answers = new List<Answer>() });
                Click(homePage, "Quiz");
                page = await Shown<CQuestionsPage>();
            });
            var quiz = (CQuestionViewModel)page.BindingContext;
            // This is kept so its questions can be checked as removed after sending.
            int played = StaticList.SessionId;
            Assert.Equal("Question 1/20", quiz.QuestionNumberText);
            for (int i = 0; i < 20; i++)
            {
                // A home load (a screen-off reward, say) runs while the quiz ends.
                if (i == 19)
                    MessagingCenter.Send("FromScreenLock", "CHomePage");
                ((IButtonController)Tree(page).OfType<Button>().First(b => b.CommandParameter is Proposition p && p.IsCorrect == (i > 0))).SendClicked();
            }

            var result = Model<CResultQuestionViewModel>();
            // Nineteen right answers at 2 credits each make the 38 credits won.
            await Until(() => quiz.IsFinished && result.CreditQcmWon == 38 && result.NbrCorrectQuestions == 19);
            // The answers go to the server once, which tells the subject planet won (M7).
            var planet = await Popup<PlanetQuestionPopUp, PlanetQuestionViewModel>();
            await Until(() => planet.SubjectPlanetInfo?.MaxDificulty == 2);
            Assert.Equal(38, (await ServerHome()).Balance);
            // Exactly one stored session with 20 answers proves the answers were sent once, not
            // once per load.
            Assert.Equal(20, Assert.Single(ApiServer.ApiHost.Store.Sessions, s => s.ChildId == Id).Total);
            // The refused answers stay on the device to be sent again; the sent ones are gone.
            Assert.Equal(-1, Assert.Single(await Sqlite.GetChildResponsesSession()).IdChild);
            Assert.Empty(await Sqlite.GetChildQuestionsSession(played));

            Click(Popups.OfType<PlanetQuestionPopUp>().Single(), "Ok");
            Click(page, "Retour à l'accueil");
            await Until(() => AppHost.Shown is CHomeMainPage && home.ChildParent.Balance == 38);

            // No session left on the device: the home and the galaxy say so.
            await Gated(async () =>
            {
                // This runs inside the gate so that no sync refills the sessions before the two
                // taps check the empty case.
                await Sqlite.DeleteAllChildSessions();
                Click(homePage, "Quiz");
                await Until(() => Toast == "Merci de réessayer dans 5 secondes, nous n'avons pas de sessions de quizz disponibes pour l'instant");
                Click(Tree(AppHost.Shown).OfType<CGalaxyView>().Single(), "Explorer");
                await Until(() => Toast == "Nous n'avons pas de sessions de quizz disponibles pour l'instant");
            });
            Assert.IsType<CHomeMainPage>(AppHost.Shown);
        }

        [Fact]
        public async Task I15_AQuizFromTheGalaxyDetailReturnsToTheChildHome()
        {
            await ChildHome();
            var main = AppHost.Shown;
            Tap(main, e => e is Sharpnado.Presentation.Forms.CustomViews.Tabs.UnderlinedTabItem t && t.Label == "Galaxie");
            var planets = (View)Tree(main).OfType<CGalaxyView>().Single().Content;
            var map = Tree(planets).OfType<Grid>().First(g => g.GestureRecognizers.Count > 0);
            map.GestureRecognizers.OfType<TapGestureRecognizer>().Single().SendTapped(map);
            var detail = await Shown<CGalaxyDetailView>();
            Page quiz = null;
            await Gated(async () =>
            {
                Click(detail, "Explorer");
                quiz = await Shown<CQuestionsPage>();
            });
            for (int i = 0; i < 20; i++)
                Click(quiz, Tree(quiz).OfType<Button>().First(b => b.CommandParameter is Proposition).Text);
            await Until(() => ((CQuestionViewModel)quiz.BindingContext).IsFinished);
            // The planet popup that ends the quiz is closed first, so the return button is
            // reached.
            await PopupNavigation.Instance.PopAllAsync();
            Click(quiz, "Retour à l'accueil");
            await Until(() => AppHost.Shown == main && ((CHomeMainViewModel)main.BindingContext).SelectedViewModelIndex == 0);
        }

        [Fact]
        public async Task I18_TheProfileShowsTheChildAndItsLevel()
        {
            var home = await ChildHome(30);
            var profile = Model<CProfileViewModel>();
            // The avatar on the home.
            Tap(Tree(AppHost.Shown).OfType<CHomePage>().Single(), e => e is Frame);
            // Tapping the avatar selects the profile tab, index 3.
            Assert.Equal(3, ((CHomeMainViewModel)AppHost.Shown.BindingContext).SelectedViewModelIndex);
            await Until(() => profile.FullName == "Lina" && profile.CurrentTime != null);
            Assert.Equal((30, "10", "Débutant"), (profile.CreditWon, profile.DigitalWellness, profile.Level));
            Assert.False(string.IsNullOrEmpty(profile.SchoolYear));

            TapText(Tree(AppHost.Shown).OfType<CHomePage>().Single(), "Niveau Débutant");
            // The level popup is bound to the very session object the app holds.
            Assert.Same(StaticList.CurrentChildSession, await Popup<CLevelPopup, ChildHome>());
        }

        [Fact]
        public async Task I20_M5_M6_M8_TheParentPinEndsTheChildSessionAfterPushingItsData()
        {
            await ChildHome(30);
            int id = Id;
            await Gated(async () =>
            {
                await Sqlite.InsertChildTimeWon(new TimeWonChild { ChildId = id, CreditSpent = 10, DateCreated = DateTime.Now, TimeWon = TimeSpan.FromMinutes(5) });
                await Sqlite.InsertChildScreenLock(new OfflineCredit { ChildId = id, CoinsWon = 4, TimeOffLine = 12, DateCreated = DateTime.Now });
            });
            Settings._StatusInitSwitch = true;
            Settings._DateStartUseApps = DateTime.Now.ToString();
            string alert = null;
            // Every alert is answered with true, so the logout's alerts never block the flow.
            MessagingCenter.Subscribe<Page, Xamarin.Forms.Internals.AlertArguments>(this, Page.AlertSignalName, (page, args) =>
            {
                alert = args.Message;
                args.SetResult(true);
            });
            try
            {
                // The wrong PIN gives an error toast. Erasing one digit and typing 4 makes the
                // parent's 1234.
                var pin = await LogOutPin("1235");
                await Until(() => Toast == "Error Code Error Pin");
                Click(pin, "←");
                Click(pin, "4");
                Assert.True(((PinLogOutViewModel)pin.BindingContext).IsVisibleOk);

                // Without network access, the logout refuses to start and the device stays linked.
                Connectivity.NetworkAccess = NetworkAccess.None;
                Click(pin, "✓");
                await Until(() => alert == "You don't have connection");
                Assert.Equal(id, Id);

                // Online, but the first push is cut on the way.
                Connectivity.NetworkAccess = NetworkAccess.Internet;
                // Only the time-won push is cut. The logout must fail and keep the child id.
                AppHost.CutOff = path => path == "/timeswon/addtimewon";
                Click(pin, "✓");
                await Until(() => Toast == "Un problème est survenu, merci de réessayer" && !((PinLogOutViewModel)pin.BindingContext).IsBusy);
                Assert.Equal(id, Id);

                AppHost.CutOff = null;
                Click(pin, "✓");
                await Shown<ParentChildChoicePage>();
            }
            finally
            {
                // The network and the cut are restored even on failure, so later tests run online
                // with every request.
                Connectivity.NetworkAccess = NetworkAccess.Internet;
                AppHost.CutOff = null;
                MessagingCenter.Unsubscribe<Page, Xamarin.Forms.Internals.AlertArguments>(this, Page.AlertSignalName);
            }
            // After the logout, the session flag, the switch status and the child id are all
            // cleared.
            Assert.False(Settings._IsChildSession || Settings._StatusInitSwitch);
            Assert.Equal(0, Id);
            await Wiped();
            // The id is put back only to read this child's data from the server.
            Settings._childIdKey = id;
            var server = await ServerHome();
            // The 30 free credits, less the 10 spent on fun time, plus the 4 won with the screen
            // off: balance 30 − 10 + 4 = 24, credit won 30 + 4 = 34, fun time spent 10.
            Assert.Equal((24, 34, 10), (server.Balance, server.CreditWon, server.CreditSpentFun));
        }

        [Fact]
        public async Task I20_M8_ALogoutDuringAHomeLoadWaitsForItAndAScreenOnAfterItStoresNothing()
        {
            await ChildHome(30);
            int id = Id;
            // A screen-off reward kept from an offline moment, then 31 minutes with the screen off.
            await Gated(() => Sqlite.InsertChildScreenLock(new OfflineCredit { ChildId = id, CoinsWon = 4, TimeOffLine = 12, DateCreated = DateTime.Now }));
            AndroidHeadTests.ConnectService();
            Android.App.AndroidSystem.Broadcast(new Android.Content.Intent(Android.Content.Intent.ActionScreenOff));
            Android.OS.Looper.MainLooper.RunFor(31 * 60000);

            // A home load runs while the parent opens the profile and confirms the PIN; the screen comes on right after.
            PullToRefresh(Tree(AppHost.Shown).OfType<CHomePage>().Single());
            // The PIN is confirmed while the refresh is still running. The logout waits for the
            // refresh before wiping.
            await LogOutPin("1234");
            Android.App.AndroidSystem.Broadcast(new Android.Content.Intent(Android.Content.Intent.ActionScreenOn));
            await Shown<ParentChildChoicePage>();
            await Wiped();
            Settings._childIdKey = id;
            // Only the stored 4 reach the server (30 + 4 = 34). The 31 minutes of screen off end
            // after the logout, so they add nothing.
            Assert.Equal(34, (await ServerHome()).Balance);
        }

        /// <summary>The profile tab's logout, with the PIN typed and confirmed on the popup's pad.</summary>
        static async Task<PinLogOutChildPopUp> LogOutPin(string digits)
        {
            var main = AppHost.Shown;
            Tap(main, e => e is Sharpnado.Presentation.Forms.CustomViews.Tabs.UnderlinedTabItem t && t.Label == "Profil");
            Click(main, "Déconnexion");
            await Popup<PinLogOutChildPopUp, PinLogOutViewModel>();
            var pin = Popups.OfType<PinLogOutChildPopUp>().Single();
            foreach (var digit in digits)
                Click(pin, digit.ToString());
            // "✓" confirms the typed digits.
            Click(pin, "✓");
            return pin;
        }

        /// <summary>Every table the logout's DeleteDataBase empties is empty.</summary>
        static Task Wiped() => Gated(async () =>
        {
            var db = GalleTecLiteDB.Current.Database;
            // new int[10] is ten zeros, one for each table counted.
            Assert.Equal(new int[10], new[] { await db.Table<ChildHome>().CountAsync(), await db.Table<AveragePrograms>().CountAsync(),
                await db.Table<DayConfig>().CountAsync(), await db.Table<TimeConfig>().CountAsync(), await db.Table<DayReference>().CountAsync(),
                await db.Table<TimeWonChild>().CountAsync(), await db.Table<OfflineCredit>().CountAsync(), await db.Table<Question>().CountAsync(),
                await db.Table<Session>().CountAsync(), await db.Table<SessionResponseChild>().CountAsync() });
        });

        [Fact]
        public async Task M1_M6_TheHomeRefreshSendsWhatTheDeviceHoldsThenPullsTheParentsChanges()
        {
            var home = await ChildHome(10);
            int id = Id;
            DayConfig slot = null;
            await Gated(async () =>
            {
                Assert.Empty(await Sqlite.GetChildAverages());
                slot = (await Sqlite.GetChildTimesConfig()).First();
            });

            // After the link: a session answered elsewhere, then the parent's credit, mode, time slot and quiz subject.
            await AnswerOnServer(id);
            await new AddCreditServices().AddCredit(new Credit { ChildId = id, FrequencyId = 1, Value = 5 });
            await new ModeServices().UpdateChildlModeApp(id, 3);
            await new TimeConfigServices().UpdateTimeConfig(new List<DayConfigUpdate>
            { new DayConfigUpdate { Id = slot.Id, StartTime = new TimeSpan(7, 15, 0), EndTime = new TimeSpan(7, 45, 0), IsActivate = true } });
            await new StaticDataServices().PostListSubjects(new ConfigSubjects { IdChild = id, SubjectIds = { 100 } });
            // On the device: fun time spent here, and rows the server refuses.
            await Gated(async () =>
            {
                await Sqlite.InsertChildTimeWon(new TimeWonChild { ChildId = id, CreditSpent = 3, DateCreated = DateTime.Now, TimeWon = TimeSpan.FromMinutes(2) });
                await Sqlite.InsertChildTimeWon(new TimeWonChild { ChildId = -1, CreditSpent = 3, DateCreated = DateTime.Now, TimeWon = TimeSpan.FromMinutes(2) });
                await Sqlite.InsertChildScreenLock(new OfflineCredit { ChildId = -1, CoinsWon = 4, TimeOffLine = 12, DateCreated = DateTime.Now });
            });

            Assert.True(home.StackData); // no quiz result yet
            PullToRefresh(Tree(AppHost.Shown).OfType<CHomePage>().Single());
            // Ten free credits, plus 38 from the session answered elsewhere, plus the parent's 5,
            // minus the 3 spent here: 10 + 38 + 5 − 3 = 50. The rows with child id −1 add nothing.
            await Until(() => home.ChildParent.Balance == 50 && Settings._ModeApp == "Holiday");
            await Until(() => !home.StackData && home.ProgressValueText == "95");
            Assert.Equal(50, (await ServerHome()).Balance);
            await Gated(async () =>
            {
                // The average of 95 from the session answered elsewhere is pulled, and the shared
                // total matches it.
                Assert.Equal((95, 95.0), (Assert.Single(await Sqlite.GetChildAverages()).Average, Settings._AverageTotal));
                // The parent's new start time for the slot replaces the local one.
                Assert.Equal(new TimeSpan(7, 15, 0), (await Sqlite.GetChildTimesConfig()).Single(d => d.Id == slot.Id).StartTime);
                Assert.Equal(1, await Sqlite.GetChildSessionsCount());
                // The device's own time-won row is pushed and removed. The refused one stays to be
                // sent again.
                Assert.Equal(-1, Assert.Single(await Sqlite.GetChildTimeWon()).ChildId);
                Assert.Single(await Sqlite.GetChildScreenLock());
            });
            // An unknown child id makes the local update throw rather than store nothing.
            await Assert.ThrowsAnyAsync<Exception>(() => ServiceLocator.Current.GetInstance<IWatchDogServices>().UpdateLocalChildData(-1));
        }
    }
}
