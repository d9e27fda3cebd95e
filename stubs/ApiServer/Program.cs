// Stand-in for the backend web API: answers the ApiConfig endpoints the app's jobs reach, from an in-memory store.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;
using Microsoft.AspNetCore.StaticFiles;
using Microsoft.Extensions.Logging;

ApiServer.ApiHost.Create(args).Run();

namespace ApiServer
{
    #region Request bodies
    public record UserLogin(string Email, string Password);
    public record ParentIn(string FirstName, string LastName, string Email, string Password, string PinCode);
    public record PinUpdate(int IdParent, string Pin);
    public record PasswordUpdate(int IdParent, string OldPassword, string NewPassword);
    public record ChildIn(int Id, string FullName, int Age, string Photo, string Gender, string Description, int Parent, int ModeApp, int SchoolYear);
    public record LoveMessage(int IdChild, string Message);
    public record CreditIn(int ChildId, int FrequencyId, int Value);
    public record DayConfigUpdate(int Id, TimeSpan StartTime, TimeSpan EndTime, bool IsActivate);
    public record SelectedPrograms(int IdSchoolYear, List<int> ProgramIds);
    public record ConfigSubjects(int IdChild, int IdSchoolYear, List<int> SubjectIds);
    public record TakeChallenge(int IdChallenge, string Photo);
    public record AnswerIn(int IdQuestion, int IdProposition);
    public record SessionResponse(int IdChild, int IdSubject, DateTime DateCreation, List<AnswerIn> Answers);
    public record TimeWonIn(int ChildId, int CreditSpent, DateTime DateCreated, TimeSpan TimeWon);
    public record ScreenOffIn(int ChildId, int CoinsWon, int TimeOffLine, DateTime DateCreated);
    #endregion

    /// <summary>
    /// Builds the server; Program runs it, and a test may start it itself (e.g. on http://127.0.0.1:0).
    /// Calls are served one at a time. Parent calls need the Basic credentials of a stored account;
    /// calls made before login or from the child device do not.
    /// </summary>
    public static class ApiHost
    {
        static IResult Fail(int status, string message) => Results.Text(message, statusCode: status);

        /// <summary>The store of the server built last; a test reads there what the app stored.</summary>
        public static Store Store { get; private set; }

        public static WebApplication Create(string[] args)
        {
            var builder = WebApplication.CreateBuilder(args);
            builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);
            var app = builder.Build();
            var store = Store = new Store(Path.Combine(AppContext.BaseDirectory, "ReferenceData.json"));
            var gate = new SemaphoreSlim(1, 1);
            var open = app.MapGroup("").AddEndpointFilter(async (context, next) =>
            {
                await gate.WaitAsync();
                try { return await next(context); }
                finally { gate.Release(); }
            });
            var parent = open.MapGroup("").AddEndpointFilter(async (context, next) =>
                store.IsAuthorized(context.HttpContext.Request.Headers.Authorization.ToString()) ? await next(context) : Results.Unauthorized());

            MapAccounts(open, parent, store);
            MapChildren(open, parent, store);
            MapGifts(open, parent, store);
            MapChallenges(open, parent, store);
            MapChildDevice(open, store);
            MapReports(open, store);
            MapReferenceData(open, store);
            return app;
        }

        static void MapAccounts(RouteGroupBuilder open, RouteGroupBuilder parent, Store store)
        {
            open.MapPost("/Users/Register", (ParentIn p) =>
            {
                if (string.IsNullOrWhiteSpace(p.Email))
                    return Fail(400, "Adresse mail manquante");
                if (store.Account(p.Email) != null)
                    return Fail(409, "Le compte existe déjà");
                var account = new Account { Id = store.NewId(), FirstName = p.FirstName, LastName = p.LastName, Email = p.Email.Trim(), Password = p.Password, Pin = p.PinCode, AuthSecret = Guid.NewGuid().ToString("N") };
                store.Accounts.Add(account);
                return Results.Ok(store.LoginReply(account));
            });
            open.MapPost("/Users/Login", (UserLogin l) =>
            {
                var account = store.Account(l.Email);
                if (account == null)
                    return Results.NoContent();
                return account.Password == l.Password ? Results.Ok(store.LoginReply(account)) : Fail(400, "Mot de passe incorrect");
            });
            open.MapPost("/Users/ForgotPassword", (string email) =>
            {
                var account = store.Account(email);
                if (account == null)
                    return Fail(400, "Adresse mail inconnue");
                account.ResetCode = Random.Shared.Next(100000, 1000000).ToString();
                return Results.Json(account.ResetCode);
            });
            // Only after a code was sent for this e-mail.
            open.MapPost("/Users/ResetPassword", (string email, string newPassword) =>
            {
                var account = store.Account(email);
                if (account?.ResetCode == null)
                    return Fail(400, "Aucune demande de réinitialisation");
                account.Password = newPassword;
                account.ResetCode = null;
                return Results.Ok(true);
            });
            parent.MapPut("/Users/UpdatePin", (PinUpdate u) =>
            {
                var account = store.Accounts.Find(a => a.Id == u.IdParent);
                if (account == null)
                    return Fail(404, "Parent introuvable");
                account.Pin = u.Pin;
                return Results.Ok(true);
            });
            parent.MapPut("/Users/UpdatePassword", (PasswordUpdate u) =>
            {
                var account = store.Accounts.Find(a => a.Id == u.IdParent);
                if (account == null)
                    return Fail(404, "Parent introuvable");
                if (account.Password != u.OldPassword)
                    return Fail(400, "Ancien mot de passe incorrect");
                account.Password = u.NewPassword;
                return Results.Ok(true);
            });
            parent.MapPost("/Users/SubscribeFirebase", (int idParent, string token) =>
            {
                var account = store.Accounts.Find(a => a.Id == idParent);
                if (account == null)
                    return Fail(404, "Parent introuvable");
                account.PushToken = token;
                return Results.Ok(true);
            });
            parent.MapGet("/Users/Get", (int parentId) =>
            {
                var account = store.Accounts.Find(a => a.Id == parentId);
                return account == null ? Fail(404, "Parent introuvable") : Results.Ok(new { account.FirstName, account.Pin });
            });
        }

        static void MapChildren(RouteGroupBuilder open, RouteGroupBuilder parent, Store store)
        {
            parent.MapGet("/Children/GetAll", (int idParent) => Results.Ok(store.Kids.Where(k => k.ParentId == idParent).Select(store.ChildParent).ToList()));
            parent.MapPost("/Children/AddChild", (ChildIn c) =>
            {
                if (!store.Accounts.Any(a => a.Id == c.Parent))
                    return Fail(404, "Parent introuvable");
                var kid = new Kid
                {
                    Id = store.NewId(), ParentId = c.Parent, FullName = c.FullName, Age = c.Age, Photo = c.Photo, Gender = c.Gender,
                    Description = c.Description, SchoolYear = c.SchoolYear, ModeApp = c.ModeApp == 0 ? 1 : c.ModeApp, ActivationCode = store.NewActivationCode()
                };
                store.Kids.Add(kid);
                store.AddDefaultRunTimes(kid);
                return Results.Ok(new { IdChild = kid.Id, kid.ActivationCode });
            });
            parent.MapPut("/Children/EditChild", (ChildIn c) =>
            {
                var kid = store.Kid(c.Id);
                if (kid == null)
                    return Fail(404, "Enfant introuvable");
                (kid.FullName, kid.Age, kid.Photo, kid.Gender, kid.Description, kid.SchoolYear) = (c.FullName, c.Age, c.Photo, c.Gender, c.Description, c.SchoolYear);
                return Results.Ok(kid.Id);
            });
            parent.MapDelete("/Children/Delete", (int id) =>
            {
                if (store.Kids.RemoveAll(k => k.Id == id) == 0)
                    return Fail(404, "Enfant introuvable");
                store.Challenges.RemoveAll(c => c.ChildId == id);
                store.Gifts.RemoveAll(g => g.ChildId == id);
                store.DayConfigs.RemoveAll(d => d.ChildId == id);
                return Results.Ok(true);
            });
            parent.MapPost("/children/sendlovemessage", (LoveMessage m) =>
            {
                var kid = store.Kid(m.IdChild);
                if (kid == null)
                    return Fail(404, "Enfant introuvable");
                kid.LoveMessage = m.Message;
                return Results.Ok(true);
            });
            open.MapGet("/RunMode/GetByChild", (int childId) => Results.Ok(store.Ref.Modes));
            parent.MapPut("/Children/UpdateRunMode", (int childId, int modeId) =>
            {
                var kid = store.Kid(childId);
                if (kid == null)
                    return Fail(404, "Enfant introuvable");
                if (!store.Ref.Modes.Any(m => m.Id == modeId))
                    return Results.Ok(false);
                kid.ModeApp = modeId;
                return Results.Ok(true);
            });
            // filter "a" gives every slot, otherwise the first letter of the slot label (w, f, b).
            open.MapGet("/Children/GetRunTimes", (int id, string filter) => Results.Ok(store.DayConfigs
                .Where(d => d.ChildId == id && (string.Equals(filter, "a", StringComparison.OrdinalIgnoreCase) || store.Ref.TimeConfigs.First(t => t.Id == d.TimeconfigId).Label.StartsWith(filter ?? "", StringComparison.OrdinalIgnoreCase)))
                .Select(store.DayConfig).ToList()));
            parent.MapPut("/Children/UpdateRunTimes", (List<DayConfigUpdate> updates) =>
            {
                bool all = true;
                foreach (var u in updates)
                {
                    var row = store.DayConfigs.Find(d => d.Id == u.Id);
                    if (row == null)
                        all = false;
                    else
                        (row.StartTime, row.EndTime, row.IsActivate) = (u.StartTime, u.EndTime, u.IsActivate);
                }
                return Results.Ok(all);
            });
            parent.MapPost("/Children/SaveConfigSubjects", (ConfigSubjects c) =>
            {
                var kid = store.Kid(c.IdChild);
                if (kid == null)
                    return Fail(404, "Enfant introuvable");
                kid.SubjectIds = (c.SubjectIds ?? new List<int>()).Distinct().ToList();
                return Results.Ok(true);
            });
            parent.MapGet("/Programs/GetSubjectsByChild", (int idChild) =>
            {
                var kid = store.Kid(idChild);
                if (kid == null)
                    return Fail(404, "Enfant introuvable");
                return Results.Ok(new
                {
                    SchoolYearLabel = store.Ref.Cursus.SelectMany(c => c.SchoolYears).FirstOrDefault(y => y.Id == kid.SchoolYear)?.Label ?? "",
                    IdSchoolYear = kid.SchoolYear,
                    Subjects = store.Ref.Programs.Select(p => store.Node(p, kid.SubjectIds)).ToList()
                });
            });
            parent.MapPost("/Credits/AddFreeCredits", (CreditIn c) =>
            {
                var kid = store.Kid(c.ChildId);
                if (kid == null)
                    return Fail(404, "Enfant introuvable");
                int max = store.Ref.GlobalConfig.MaxFreeCredit;
                int today = store.Credits.Where(x => x.ChildId == kid.Id && x.Source == "free" && x.Date >= DateTime.Today).Sum(x => x.Value);
                if (c.Value <= 0 || today + c.Value > max)
                    return Fail(400, $"Vous pouvez offrir maximum {max} crédits par jour");
                kid.LastFreeCreditId = store.AddCredit(kid, "free", c.Value, DateTime.Now);
                kid.LastFreeCredit = c.Value;
                return Results.Ok(true);
            });
        }

        static void MapGifts(RouteGroupBuilder open, RouteGroupBuilder parent, Store store)
        {
            parent.MapPost("/Gifts/AddGift", (Gift g) =>
            {
                if (store.Kid(g.ChildId) == null)
                    return Fail(404, "Enfant introuvable");
                store.Gifts.Add(new Gift { Id = store.NewId(), ChildId = g.ChildId, Name = g.Name, Photo = g.Photo, Cost = g.Cost, StartDate = g.StartDate, EndDate = g.EndDate });
                return Results.Ok(true);
            });
            open.MapGet("/Gifts/GetChildGifts", (int id) => Results.Ok(store.Gifts.Where(g => g.ChildId == id).ToList()));
            open.MapGet("/Gifts/GetSentReceived", (int idChild) => Results.Ok(store.Gifts.Where(g => g.ChildId == idChild && !g.Taken).ToList()));
            open.MapGet("/Gifts/GetGotWon", (int idChild) => Results.Ok(store.Gifts.Where(g => g.ChildId == idChild && g.Taken).ToList()));
            parent.MapPost("/Gifts/SetSeen", (int idChild) =>
            {
                store.Gifts.Where(g => g.ChildId == idChild && g.Taken).ToList().ForEach(g => g.IsSeen = true);
                return Results.Ok(true);
            });
            parent.MapPut("/Gifts/EditGift", (Gift e) =>
            {
                var gift = store.Gifts.Find(g => g.Id == e.Id);
                if (gift == null)
                    return Fail(404, "Cadeau introuvable");
                if (gift.Taken)
                    return Fail(400, "Cadeau déjà obtenu");
                (gift.Name, gift.Cost, gift.Photo, gift.StartDate, gift.EndDate) = (e.Name, e.Cost, e.Photo, e.StartDate, e.EndDate);
                return Results.Ok(true);
            });
            // Credit saved toward a gift not taken goes back to the child.
            parent.MapDelete("/Gifts/RemoveGift", (int id) =>
            {
                var gift = store.Gifts.Find(g => g.Id == id);
                if (gift == null)
                    return Fail(404, "Cadeau introuvable");
                if (!gift.Taken && store.Kid(gift.ChildId) is Kid kid)
                    kid.Balance += gift.WalletValue;
                store.Gifts.Remove(gift);
                return Results.Ok(true);
            });
            parent.MapPost("/Gifts/Validate", (int idGift) =>
            {
                var gift = store.Gifts.Find(g => g.Id == idGift);
                if (gift == null)
                    return Fail(404, "Cadeau introuvable");
                if (!gift.Taken)
                    return Fail(400, "Cadeau non obtenu");
                gift.IsValidated = true;
                return Results.Ok(true);
            });
            // The child pays what the wallet does not cover yet.
            open.MapPost("/Gifts/Take", (int idGift) =>
            {
                var gift = store.Gifts.Find(g => g.Id == idGift);
                var kid = gift == null ? null : store.Kid(gift.ChildId);
                if (kid == null)
                    return Fail(404, "Cadeau introuvable");
                if (gift.Taken)
                    return Fail(400, "Cadeau déjà obtenu");
                if (kid.Balance < gift.Cost - gift.WalletValue)
                    return Fail(400, "Solde insuffisant");
                kid.Balance -= gift.Cost - gift.WalletValue;
                gift.Taken = true;
                gift.TakenDate = DateTime.Now;
                return Results.Ok(true);
            });
            open.MapPost("/Gifts/AddWallet", (int walletvalue, int idgift) =>
            {
                var gift = store.Gifts.Find(g => g.Id == idgift);
                var kid = gift == null ? null : store.Kid(gift.ChildId);
                if (kid == null)
                    return Fail(404, "Cadeau introuvable");
                if (gift.Taken || walletvalue <= 0 || walletvalue > kid.Balance || gift.WalletValue + walletvalue > gift.Cost)
                    return Results.Ok(false);
                kid.Balance -= walletvalue;
                gift.WalletValue += walletvalue;
                return Results.Ok(true);
            });
        }

        static void MapChallenges(RouteGroupBuilder open, RouteGroupBuilder parent, Store store)
        {
            static bool Ended(Challenge c) => c.EndDate.ToUniversalTime() < DateTime.UtcNow;
            parent.MapPost("/Challenges/AddChallenge", (Challenge c) =>
            {
                if (store.Kid(c.ChildId) == null)
                    return Fail(404, "Enfant introuvable");
                store.Challenges.Add(new Challenge { Id = store.NewId(), ChildId = c.ChildId, Name = c.Name, Photo = c.Photo, Value = c.Value, StartDate = c.StartDate, EndDate = c.EndDate, Frequency = c.Frequency, IsActivated = c.IsActivated });
                return Results.Ok(true);
            });
            open.MapGet("/Challenges/GetChildChallenges", (int id) => Results.Ok(store.Challenges.Where(c => c.ChildId == id).ToList()));
            parent.MapGet("/Challenges/GetPToValidate", (int idChild) => Results.Ok(store.Challenges.Where(c => c.ChildId == idChild && c.Taken && !c.IsValidate).ToList()));
            parent.MapGet("/Challenges/GetPToDo", (int idChild) => Results.Ok(store.Challenges.Where(c => c.ChildId == idChild && !c.Taken).ToList()));
            open.MapGet("/Challenges/GetCReceived", (int idChild) => Results.Ok(store.Challenges.Where(c => c.ChildId == idChild && !c.IsValidate && !Ended(c)).ToList()));
            open.MapGet("/Challenges/GetCArchived", (int idChild) => Results.Ok(store.Challenges.Where(c => c.ChildId == idChild && (c.IsValidate || Ended(c))).ToList()));
            parent.MapDelete("/Challenges/Remove", (int id) => store.Challenges.RemoveAll(c => c.Id == id) == 0 ? Fail(404, "Challenge introuvable") : Results.Ok(true));
            // The value reaches the child's credit once, when a taken challenge is accepted.
            parent.MapPost("/Challenges/Validate", (int idchallenge) =>
            {
                var challenge = store.Challenges.Find(c => c.Id == idchallenge);
                var kid = challenge == null ? null : store.Kid(challenge.ChildId);
                if (kid == null)
                    return Fail(404, "Challenge introuvable");
                if (!challenge.Taken || challenge.IsValidate)
                    return Results.Ok(false);
                challenge.IsValidate = true;
                challenge.ValidatedDate = DateTime.Now;
                store.AddCredit(kid, "challenge", challenge.Value, DateTime.Now);
                return Results.Ok(true);
            });
            parent.MapPut("/Challenges/EditChallenge", (Challenge e) =>
            {
                var challenge = store.Challenges.Find(c => c.Id == e.Id);
                if (challenge == null)
                    return Fail(404, "Challenge introuvable");
                (challenge.Name, challenge.Photo, challenge.Value, challenge.StartDate, challenge.EndDate) = (e.Name, e.Photo, e.Value, e.StartDate, e.EndDate);
                return Results.Ok(true);
            });
            open.MapPost("/Challenges/Take", (TakeChallenge t) =>
            {
                var challenge = store.Challenges.Find(c => c.Id == t.IdChallenge);
                if (challenge == null)
                    return Fail(404, "Challenge introuvable");
                challenge.Taken = true;
                challenge.PhotoProof = t.Photo;
                return Results.Ok(true);
            });
            open.MapPost("/Files/CustomUploadPhoto", async (HttpRequest request) =>
            {
                var form = await request.ReadFormAsync();
                var file = form.Files.GetFile("file");
                if (file == null)
                    return Fail(400, "Aucun fichier");
                string folder = string.IsNullOrWhiteSpace(form["folderName"]) ? "photos" : form["folderName"].ToString();
                string name = Guid.NewGuid().ToString("N") + Path.GetExtension(file.FileName);
                using (var bytes = new MemoryStream())
                {
                    await file.CopyToAsync(bytes);
                    store.Files[folder + "/" + name] = bytes.ToArray();
                }
                return Results.Json($"{request.Scheme}://{request.Host}/Files/{folder}/{name}");
            });
            open.MapGet("/Files/{folder}/{name}", (string folder, string name) =>
                store.Files.TryGetValue(folder + "/" + name, out var bytes)
                    ? Results.File(bytes, new FileExtensionContentTypeProvider().TryGetContentType(name, out var type) ? type : "application/octet-stream")
                    : Results.NotFound());
        }

        static void MapChildDevice(RouteGroupBuilder open, Store store)
        {
            open.MapPost("/Children/Activate", (string code) =>
            {
                var kid = store.Kids.Find(k => string.Equals(k.ActivationCode, code?.Trim(), StringComparison.OrdinalIgnoreCase));
                if (kid == null)
                    return Fail(404, "Code d'activation invalide");
                kid.IsActivated = true;
                return Results.Ok(kid.Id);
            });
            open.MapGet("/Children/GetHome", (int id) =>
            {
                var kid = store.Kid(id);
                if (kid == null)
                    return Fail(404, "Enfant introuvable");
                kid.LastConnexion = DateTime.Now;
                return Results.Ok(store.ChildHome(kid));
            });
            open.MapGet("/Sessions/GetRandomBySubject", (int idChild) =>
            {
                var kid = store.Kid(idChild);
                return kid == null ? Fail(404, "Enfant introuvable") : Results.Ok(store.ChildSubjects(kid).Select((s, i) => store.Session(kid, s, i + 1)).ToList());
            });
            // Right answers are checked against the stored questions; the reply is the subject planet this session reached, or null.
            open.MapPost("/Sessions/SaveAnswers", (SessionResponse r) =>
            {
                var kid = store.Kid(r.IdChild);
                if (kid == null)
                    return Fail(404, "Enfant introuvable");
                var answers = r.Answers ?? new List<AnswerIn>();
                int subject = r.IdSubject != 0 ? r.IdSubject : answers.Select(a => store.SubjectOfQuestion(a.IdQuestion)).FirstOrDefault();
                var date = Store.Local(r.DateCreation);
                int correct = answers.Count(a => Store.IsRight(a.IdQuestion, a.IdProposition));
                int credit = store.QuizCredit(correct, store.Average(kid.Id, subject, DateTime.MinValue));
                int levelBefore = store.Level(kid.Id, subject);
                store.Answers.AddRange(answers.Select(a => new AnswerRow(kid.Id, subject, a.IdQuestion, Store.IsRight(a.IdQuestion, a.IdProposition), date)));
                store.Sessions.Add(new SessionRow(kid.Id, subject, date, correct, answers.Count));
                if (credit > 0)
                    store.AddCredit(kid, "quiz", credit, date);
                int level = store.Level(kid.Id, subject);
                return Results.Json(level > levelBefore ? store.SubjectPlanets(kid.Id, subject, "planets").First(p => p.MaxDificulty == level) : null);
            });
            open.MapGet("/Children/GetMainPlanet", (int id, string path) =>
                store.Kid(id) is Kid kid ? Results.Ok(store.MainPlanets(kid, path)) : Fail(404, "Enfant introuvable"));
            open.MapPost("/TimesWon/AddTimeWon", (TimeWonIn t) =>
            {
                var kid = store.Kid(t.ChildId);
                if (kid == null)
                    return Fail(404, "Enfant introuvable");
                kid.Balance -= t.CreditSpent;
                kid.CreditSpentFun += t.CreditSpent;
                return Results.Ok(true);
            });
            open.MapPost("/Credits/AddScreenOffCredit", (ScreenOffIn s) =>
            {
                var kid = store.Kid(s.ChildId);
                if (kid == null)
                    return Fail(404, "Enfant introuvable");
                if (s.CoinsWon > 0)
                    store.AddCredit(kid, "screenoff", s.CoinsWon, Store.Local(s.DateCreated));
                return Results.Ok(true);
            });
        }

        /// <summary>Figures of one child computed from the stored answers, challenges, gifts and credits of the period.</summary>
        static void MapReports(RouteGroupBuilder open, Store store)
        {
            open.MapGet("/Reports/GetAverage", (int idchild, string filter) =>
            {
                double average = store.Average(idchild, 0, Store.Since(filter));
                return Results.Ok(new { AveragePercentage = Math.Round(average, 1), AverageValue = Math.Round(average / 5, 1) });
            });
            open.MapGet("/Reports/GetAverageProgram", (int idchild, string filter) => Results.Ok(store.Answers
                .Where(a => a.ChildId == idchild && a.Date >= Store.Since(filter)).GroupBy(a => a.SubjectId)
                .Select(g => new { Id = g.Key, IdSubject = g.Key, Program = store.SubjectName(g.Key), Average = Math.Round(100.0 * g.Count(a => a.Correct) / g.Count(), 1) })
                .ToList()));
            open.MapGet("/Reports/GetMaxDifficultyLevel", (int idchild) => Results.Ok(store.Sessions
                .Where(s => s.ChildId == idchild).Select(s => store.Level(idchild, s.SubjectId)).DefaultIfEmpty(0).Max()));
            open.MapGet("/Reports/SucceededExercices", (int idchild) => Results.Ok(store.Sessions.Count(s => s.ChildId == idchild && s.Correct * 2 >= s.Total)));
            open.MapGet("/Reports/GetSubjectsToReview", (int idchild, int nbre) => Results.Ok(store.Answers
                .Where(a => a.ChildId == idchild).GroupBy(a => a.SubjectId)
                .Select(g => new
                {
                    TotalCount = g.Count(), CorrectCount = g.Count(a => a.Correct), FalseCount = g.Count(a => !a.Correct),
                    Program = store.SubjectName(g.Key), Average = Math.Round(100.0 * g.Count(a => a.Correct) / g.Count(), 1)
                })
                .OrderBy(x => x.Average).Take(nbre).ToList()));
            open.MapGet("/Reports/GetTestAchieved", (int idchild, string filter) => Results.Ok(store.Sessions.Count(s => s.ChildId == idchild && s.Date >= Store.Since(filter))));
            open.MapGet("/Reports/GetAverageBySchoolYear", (int idchild, string filter) =>
            {
                var kid = store.Kid(idchild);
                return Results.Ok(store.Kids.Where(k => kid != null && k.SchoolYear == kid.SchoolYear)
                    .Select(k => new { k.Id, Name = k.FullName, Average = (float)Math.Round(store.Average(k.Id, 0, Store.Since(filter)), 1) }).ToList());
            });
            open.MapGet("/Reports/GetChallengesCount", (int idchild, string filter) =>
                Results.Ok(store.Challenges.Count(c => c.ChildId == idchild && c.IsValidate && c.ValidatedDate >= Store.Since(filter))));
            open.MapGet("/Reports/GoodBehaviorMarks", (int idchild, string filter) =>
                Results.Ok(store.Credits.Count(c => c.ChildId == idchild && c.Source == "free" && c.Date >= Store.Since(filter))));
            open.MapGet("/Reports/GetGiftCount", (int idchild, string filter) =>
                Results.Ok(store.Gifts.Count(g => g.ChildId == idchild && g.Taken && g.TakenDate >= Store.Since(filter))));
            open.MapGet("/Reports/CreditGotCount", (int idchild, string filter) =>
                Results.Ok(store.Credits.Count(c => c.ChildId == idchild && c.Date >= Store.Since(filter))));
            open.MapGet("/Reports/CreditGotValue", (int idchild, string filter) =>
                Results.Ok(store.Credits.Where(c => c.ChildId == idchild && c.Date >= Store.Since(filter)).Sum(c => c.Value)));
        }

        static void MapReferenceData(RouteGroupBuilder open, Store store)
        {
            open.MapGet("/SchoolYears/GetAllCursusWithYears", () => Results.Ok(store.Ref.Cursus));
            open.MapPost("/Programs/GetFiltredSubjects", (SelectedPrograms s) => Results.Ok(store.Ref.Programs
                .Where(p => s.ProgramIds == null || s.ProgramIds.Count == 0 || s.ProgramIds.Contains(p.Id))
                .Select(p => store.Node(p, new List<int>())).ToList()));
            open.MapGet("/GlobalConfigs/Get", () => Results.Ok(store.Ref.GlobalConfig));
            open.MapGet("/GlobalConfigs/GetAndroidPermission", (int idPhone) => Results.Ok(store.Ref.AndroidPermissions.Where(p => p.IdPhone == idPhone).ToList()));
        }
    }
}
