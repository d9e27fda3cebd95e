using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using DalroTia.Models;
using DalroTia.Services;
using DalroTia.Utils;
using Xunit;

using static DalroTia.Tests.AppHost;

namespace DalroTia.Tests
{
    /// <summary>Whole paths through the app's services and REST clients against the API stand-in.</summary>
    public class ApiPathTests
    {
        /// <summary>Stores the parent id and the decoded credentials as the login view model does.</summary>
        static void KeepLogin(ParentLoginResponse login)
        {
            Settings._codeIdParentKey = login.ParentId;
            Settings._userNameAuth = Encoding.UTF8.GetString(Convert.FromBase64String(login.AuthenticationUsername));
            Settings._passwordAuth = Encoding.UTF8.GetString(Convert.FromBase64String(login.AuthenticationPassword));
        }

        static async Task<int> RegisterParent(string email, string password = "secret1")
        {
            var parent = new Parent { FirstName = "Nadia", LastName = "Nadia", Email = email, Password = password, PinCode = "0000" };
            var response = await new ParentServices().CreateUserParent(parent);
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            var login = Assert.IsType<ParentLoginResponse>(response.MyObject);
            KeepLogin(login);
            return login.ParentId;
        }

        /// <summary>Adds a child as the add-child page does and activates it with its code as the scan page does.</summary>
        static async Task<ChildActivationCodeViewModel> AddChild(bool activate)
        {
            var cursus = (List<CursusYear>)(await new AddChiledServices().GetListCursusYear()).MyObject;
            var child = new Child
            {
                Age = 9, Photo = "enfant.png", Gender = "Girl", FullName = "Lina", Description = "Description",
                Parent = Settings._codeIdParentKey, ModeApp = 1, SchoolYear = cursus[0].SchoolYears[0].Id, ActivationCode = String.Empty
            };
            var response = await new AddChiledServices().AddChild(child);
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            var added = Assert.IsType<ChildActivationCodeViewModel>(response.MyObject);
            if (activate)
                Assert.Equal(HttpStatusCode.OK, (await new CQrCodeService().ScanQrCodeChild(added.ActivationCode)).StatusCode);
            return added;
        }

        static async Task<ChildHome> Home(int idChild) => (ChildHome)(await new GetChildServices().GetChildHomeById(idChild)).MyObject;

        [Fact]
        public async Task Api_RegisterThenLogIn()
        {
            AppHost.FreshInstall();
            var email = NewEmail();
            int parentId = await RegisterParent(email);
            Settings._userNameAuth = Settings._passwordAuth = string.Empty;
            var services = new ParentServices();

            var again = await services.CreateUserParent(new Parent { FirstName = "A", LastName = "A", Email = email, Password = "x", PinCode = "0000" });
            Assert.Equal(HttpStatusCode.Conflict, again.StatusCode);
            Assert.Equal(HttpStatusCode.NoContent, (await services.PostUserLogin(new UserLogin { Email = NewEmail(), Password = "secret1" })).StatusCode);
            Assert.Equal(HttpStatusCode.BadRequest, (await services.PostUserLogin(new UserLogin { Email = email, Password = "faux" })).StatusCode);

            var response = await services.PostUserLogin(new UserLogin { Email = email, Password = "secret1" });
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            var login = Assert.IsType<ParentLoginResponse>(response.MyObject);
            Assert.Equal(parentId, login.ParentId);
            KeepLogin(login);

            // The decoded credentials open the parent calls.
            var info = await new ParentChildServices().GetParentInfo(Settings._codeIdParentKey);
            Assert.Equal("0000", Assert.IsType<ParentInfo>(info.MyObject).Pin);
        }

        [Fact]
        public async Task Api_AddChildThenActivateItWithItsCode()
        {
            AppHost.FreshInstall();
            await RegisterParent(NewEmail());
            var added = await AddChild(activate: false);
            Assert.False(string.IsNullOrEmpty(added.ActivationCode));

            async Task<ChildParent> Listed() => ((List<ChildParent>)(await new ParentChildServices().GetChildListByIdParent(Settings._codeIdParentKey)).MyObject).Single();
            Assert.False((await Listed()).IsActivated);

            Assert.NotEqual(HttpStatusCode.OK, (await new CQrCodeService().ScanQrCodeChild("INCONNU")).StatusCode);
            var scan = await new CQrCodeService().ScanQrCodeChild(added.ActivationCode);
            Assert.Equal(added.IdChild, Convert.ToInt32(scan.MyObject));

            var child = await Listed();
            Assert.Equal(added.IdChild, child.Id);
            Assert.True(child.IsActivated);
        }

        [Fact]
        public async Task Api_AddTakeAndValidateAChallengeCreditsTheChild()
        {
            AppHost.FreshInstall();
            await RegisterParent(NewEmail());
            int idChild = (await AddChild(activate: true)).IdChild;
            var parent = new PChallengesServices();
            var frequencies = (List<Frequency>)(await parent.GetListFrequency()).MyObject;
            var model = new AddChallengeModel
            {
                Name = "Ranger sa chambre", Photo = "chambre.png", Value = 15, ChildId = idChild, IsActivated = true, Frequency = frequencies[0].Id,
                StartDate = DateTime.SpecifyKind(DateTime.UtcNow.AddHours(-1), DateTimeKind.Utc), EndDate = DateTime.SpecifyKind(DateTime.UtcNow.AddDays(1), DateTimeKind.Utc)
            };
            Assert.Equal(HttpStatusCode.OK, (await parent.AddChallange(model)).StatusCode);
            var toDo = Assert.Single((List<Challenge>)(await parent.GetPToDoByIdChild(idChild)).MyObject);
            Assert.Contains((List<Challenge>)(await new CChallangeServices().GetCReceived(idChild)).MyObject, c => c.Id == toDo.Id);

            // The child sends its proof photo, then takes the challenge with the path the upload gave.
            var collect = new CCollectionServices();
            var upload = await collect.UploadPhoto(new MemoryStream(new byte[] { 1, 2, 3 }), "/tmp/preuve.jpg", "challenges");
            Assert.Equal(HttpStatusCode.OK, upload.StatusCode);
            var photo = Assert.IsType<string>(upload.MyObject);
            Assert.Equal(HttpStatusCode.OK, (await collect.CollectChallange(new GetChallangeChild { Photo = photo, IdChallenge = toDo.Id })).StatusCode);
            var toValidate = Assert.Single((List<Challenge>)(await parent.GetPToValidateByIdChild(idChild)).MyObject);
            Assert.Equal(photo, toValidate.PhotoProof);
            Assert.Equal(0, (await Home(idChild)).Balance);

            var validate = await parent.ValidateChallengeByParent(toDo.Id);
            Assert.True(validate.StatusCode == HttpStatusCode.OK && (bool)validate.MyObject);
            var home = await Home(idChild);
            Assert.Equal(15, home.Balance);
            Assert.Equal(15, home.CreditWon);
            Assert.Contains((List<Challenge>)(await new CChallangeServices().GetCArchived(idChild)).MyObject, c => c.Id == toDo.Id && c.IsValidate);
        }

        [Fact]
        public async Task Api_AddAGiftSaveTowardItAndBuyIt()
        {
            AppHost.FreshInstall();
            await RegisterParent(NewEmail());
            int idChild = (await AddChild(activate: true)).IdChild;
            Assert.Equal(HttpStatusCode.OK, (await new AddCreditServices().AddCredit(new Credit { ChildId = idChild, FrequencyId = 1, Value = 30 })).StatusCode);
            var gift = new Gift { Name = "Livre", Cost = 25, StartDate = DateTime.Now, EndDate = DateTime.Now.AddDays(7), ChildId = idChild, Photo = "livre.png" };
            Assert.Equal(HttpStatusCode.OK, (await new AddGiftServices().AddGift(gift)).StatusCode);

            var child = new CGiftServices();
            var offered = Assert.Single((List<GiftChild>)(await child.GetSentReceivedByIdChild(idChild)).MyObject);
            Assert.True(Convert.ToBoolean((await child.NegociateValueGift(10, offered.Id)).MyObject));
            Assert.Equal(20, (await Home(idChild)).Balance);
            var saving = Assert.Single((List<GiftChild>)(await child.GetListGift(idChild)).MyObject);
            Assert.Equal(10, saving.WalletValue);
            Assert.Equal(15, saving.RestGiftSolde);

            Assert.Equal(HttpStatusCode.OK, (await child.GetTakeGift(offered.Id)).StatusCode);
            Assert.Equal(5, (await Home(idChild)).Balance);
            Assert.True(Assert.Single((List<GiftChild>)(await child.GetGotWonByIdChild(idChild)).MyObject).Taken);
            Assert.Empty((List<GiftChild>)(await child.GetSentReceivedByIdChild(idChild)).MyObject);
            Assert.NotEqual(HttpStatusCode.OK, (await child.GetTakeGift(offered.Id)).StatusCode);
        }

        [Fact]
        public async Task Api_AnswerASessionThenReadTheReport()
        {
            AppHost.FreshInstall();
            await RegisterParent(NewEmail());
            int idChild = (await AddChild(activate: true)).IdChild;
            var quiz = new CQuestionService();
            var session = ((List<SessionQuestions>)(await quiz.GetSessionsByChild(idChild)).MyObject).First();
            Assert.NotEmpty(session.Questions);

            // Every answer right but the last, as the question page records them.
            var answers = session.Questions.Select((q, i) =>
            {
                var p = q.Propositions.First(x => x.IsCorrect == (i < session.Questions.Count - 1));
                return new Answer { IdQuestion = q.Id, IdProposition = p.Id, IsCorrect = p.IsCorrect };
            }).ToList();
            int total = answers.Count, correct = total - 1;
            var posted = await quiz.GPostAnswersChild(new SessionResponseChild
            {
                IdChild = idChild, IdSubject = session.Questions[0].IdSubjectParent, DateCreation = DateTime.Now, Answers = answers
            });
            var planet = Assert.IsType<SubjectPlanetInfo>(posted.MyObject);
            Assert.True(planet.MaxDificulty == 2 && planet.IsLocked);

            var reports = new ReportServices();
            double expected = Math.Round(100.0 * correct / total, 1);
            Assert.Equal(expected, ((AverageTotal)(await reports.GetAvarageTotal("A", idChild)).MyObject).AveragePercentage);
            var program = Assert.Single((List<AveragePrograms>)(await reports.GetAvaragePrograms("W", idChild)).MyObject);
            Assert.Equal(session.IdSubject, program.IdSubject);
            Assert.Equal(expected, program.Average);
            Assert.Equal(1, (int)(await reports.GetTestAchieved("D", idChild)).MyObject);
            Assert.Equal(1, (int)(await reports.GetSuccExercices(idChild)).MyObject);
            Assert.Equal(2, (int)(await reports.GetMaxDefLevel(idChild)).MyObject);
            Assert.Equal(1, (int)(await reports.GetCreditEarnead("D", idChild)).MyObject);
            Assert.Equal(correct * 2, (int)(await reports.GetBalance("M", idChild)).MyObject);
            Assert.Equal(correct * 2, (await Home(idChild)).Balance);
        }
    }
}
