// Stand-in for the backend web API: the in-memory store behind Program.cs and the reference data it loads from ReferenceData.json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;

namespace ApiServer
{
    #region Reference data (ReferenceData.json)
    public record ConfigMaxValue(int MaxChallenge, int MaxFreeCredit, int MaxGift);
    public record SchoolYear(int Id, string Label);
    public record CursusYear(int Id, string Label, List<SchoolYear> SchoolYears);
    /// <summary>Programs hold subjects, subjects hold chapters; a chapter has no Subjects.</summary>
    public record ProgramNode(int Id, string Name, string Photo, List<ProgramNode> Subjects);
    public record ModeApp(int Id, string Label, string Name);
    public record TimeConfig(int Id, string Label, string Name, TimeSpan Start, TimeSpan End);
    public record DayReference(int Id, string Label, string Name, int Order);
    public record AndroidPermission(int IdPhone, int IdPermission, string Photo);
    public record MainPlanetRef(int Order, string Name, string LevelName, int Cost, string Photo);
    public record SubjectPlanetRef(int MaxDificulty, string PlanetName, string Photo);
    /// <summary>A question of one chapter: the right answer and the wrong ones.</summary>
    public record QuestionRef(int Id, int Chapter, string Label, string Answer, List<string> Wrong);
    public record ReferenceData(ConfigMaxValue GlobalConfig, List<CursusYear> Cursus, List<ProgramNode> Programs,
        List<ModeApp> Modes, List<TimeConfig> TimeConfigs, List<DayReference> DayReferences,
        List<AndroidPermission> AndroidPermissions, List<MainPlanetRef> MainPlanets, List<SubjectPlanetRef> SubjectPlanets,
        List<QuestionRef> Questions);
    #endregion

    #region Stored rows
    public class Account
    {
        public int Id;
        public string FirstName, LastName, Email, Password, Pin, AuthSecret, ResetCode, PushToken;
    }

    public class Kid
    {
        public int Id, ParentId, Age, SchoolYear, ModeApp, Balance, CreditWon, CreditSpentFun, LastFreeCredit, LastFreeCreditId;
        public string FullName, Photo, Gender, Description, ActivationCode, LoveMessage;
        public bool IsActivated;
        public DateTime? LastConnexion;
        public List<int> SubjectIds = new List<int>();
    }

    public class Challenge
    {
        public int Id { get; set; }
        public int ChildId { get; set; }
        public string Name { get; set; }
        public string Photo { get; set; }
        public int Value { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public int Frequency { get; set; }
        public bool IsActivated { get; set; }
        public bool Taken { get; set; }
        public bool IsValidate { get; set; }
        public string PhotoProof { get; set; }
        public DateTime? ValidatedDate { get; set; }
    }

    public class Gift
    {
        public int Id { get; set; }
        public int ChildId { get; set; }
        public string Name { get; set; }
        public string Photo { get; set; }
        public int Cost { get; set; }
        public int WalletValue { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public bool Taken { get; set; }
        public DateTime? TakenDate { get; set; }
        public bool IsSeen { get; set; }
        public bool IsValidated { get; set; }
    }

    public class DayConfigRow
    {
        public int Id, ChildId, TimeconfigId, DayReferenceId;
        public TimeSpan StartTime, EndTime;
        public bool IsActivate;
    }

    /// <summary>Every credit a child earned: free credit, validated challenge, quiz or screen-off time.</summary>
    public record CreditEvent(int Id, int ChildId, DateTime Date, string Source, int Value);
    public record AnswerRow(int ChildId, int SubjectId, int QuestionId, bool Correct, DateTime Date);
    public record SessionRow(int ChildId, int SubjectId, DateTime Date, int Correct, int Total);
    public record MainPlanetOut(int Id, string Name, string Photo, string LevelName, double PercentageLevel, bool IsLocked, int Order, int Cost);
    public record SubjectPlanetOut(int IdSubject, string SubjectName, string PlanetName, string Photo, bool IsLocked, int MaxDificulty);
    #endregion

    public class Store
    {
        /// <summary>Same quiz reward as the app's CalculationsServices (StaticList.Alpha and Beta).</summary>
        const int Alpha = 2, Beta = 2;

        public readonly ReferenceData Ref;
        public readonly List<Account> Accounts = new List<Account>();
        public readonly List<Kid> Kids = new List<Kid>();
        public readonly List<Challenge> Challenges = new List<Challenge>();
        public readonly List<Gift> Gifts = new List<Gift>();
        public readonly List<DayConfigRow> DayConfigs = new List<DayConfigRow>();
        public readonly List<CreditEvent> Credits = new List<CreditEvent>();
        public readonly List<AnswerRow> Answers = new List<AnswerRow>();
        public readonly List<SessionRow> Sessions = new List<SessionRow>();
        public readonly Dictionary<string, byte[]> Files = new Dictionary<string, byte[]>();
        readonly Dictionary<int, int> subjectOfChapter;
        int lastId;

        public Store(string referenceFile)
        {
            Ref = JsonSerializer.Deserialize<ReferenceData>(File.ReadAllText(referenceFile), new JsonSerializerOptions(JsonSerializerDefaults.Web));
            subjectOfChapter = AllSubjects.SelectMany(s => (s.Subjects ?? new List<ProgramNode>()).Select(c => (c.Id, s.Id))).ToDictionary(x => x.Item1, x => x.Item2);
        }

        public int NewId() => ++lastId;
        public IEnumerable<ProgramNode> AllSubjects => Ref.Programs.SelectMany(p => p.Subjects);
        public Account Account(string email) => Accounts.Find(a => string.Equals(a.Email, email?.Trim(), StringComparison.OrdinalIgnoreCase));
        public Kid Kid(int id) => Kids.Find(k => k.Id == id);
        public string SubjectName(int id) => AllSubjects.FirstOrDefault(s => s.Id == id)?.Name ?? "";
        public static DateTime Local(DateTime date) => date == default ? DateTime.Now : date.Kind == DateTimeKind.Utc ? date.ToLocalTime() : date;

        /// <summary>Start of the report period: "D" today, "W" the last 7 days, "M" the last month, else all time.</summary>
        public static DateTime Since(string filter) => (filter ?? "").ToUpperInvariant() switch
        {
            "D" => DateTime.Today,
            "W" => DateTime.Now.AddDays(-7),
            "M" => DateTime.Now.AddMonths(-1),
            _ => DateTime.MinValue
        };

        #region Accounts
        public object LoginReply(Account a) => new
        {
            ParentId = a.Id,
            AuthenticationUsername = Convert.ToBase64String(Encoding.UTF8.GetBytes(a.Email)),
            AuthenticationPassword = Convert.ToBase64String(Encoding.UTF8.GetBytes(a.AuthSecret))
        };

        /// <summary>HTTP Basic credentials as the login reply gave them (e-mail and secret).</summary>
        public bool IsAuthorized(string header)
        {
            if (header == null || !header.StartsWith("Basic ", StringComparison.OrdinalIgnoreCase))
                return false;
            string pair;
            try
            {
                pair = Encoding.UTF8.GetString(Convert.FromBase64String(header.Substring(6).Trim()));
            }
            catch (FormatException)
            {
                return false;
            }
            int colon = pair.IndexOf(':');
            return colon > 0 && Accounts.Any(a => a.Email == pair.Substring(0, colon) && a.AuthSecret == pair.Substring(colon + 1));
        }
        #endregion

        #region Children
        public string NewActivationCode()
        {
            const string letters = "ABCDEFGHJKLMNPQRSTUVWXYZ23456789";
            string code;
            do
            {
                code = new string(Enumerable.Range(0, 6).Select(_ => letters[Random.Shared.Next(letters.Length)]).ToArray());
            }
            while (Kids.Any(k => k.ActivationCode == code));
            return code;
        }

        public void AddDefaultRunTimes(Kid k)
        {
            foreach (var tc in Ref.TimeConfigs)
                foreach (var day in Ref.DayReferences)
                    DayConfigs.Add(new DayConfigRow { Id = NewId(), ChildId = k.Id, TimeconfigId = tc.Id, DayReferenceId = day.Id, StartTime = tc.Start, EndTime = tc.End, IsActivate = true });
        }

        public object DayConfig(DayConfigRow d) => new
        {
            d.Id, d.ChildId, d.StartTime, d.EndTime, d.IsActivate, ExpanderProp = false,
            d.TimeconfigId, Timeconfig = Ref.TimeConfigs.First(t => t.Id == d.TimeconfigId),
            d.DayReferenceId, DayReference = Ref.DayReferences.First(r => r.Id == d.DayReferenceId)
        };

        public object ChildParent(Kid k) => new
        {
            k.Id, k.FullName, k.Photo, k.Gender, k.Age, k.SchoolYear, k.ActivationCode, k.IsActivated,
            LastConnexion = k.LastConnexion?.ToString("dd/MM/yyyy HH:mm") ?? "-",
            ModeAppName = Ref.Modes.FirstOrDefault(m => m.Id == k.ModeApp)?.Name,
            ChNtVdCount = Challenges.Count(c => c.ChildId == k.Id && c.Taken && !c.IsValidate),
            GtNtSnCount = Gifts.Count(g => g.ChildId == k.Id && g.Taken && !g.IsSeen)
        };

        /// <summary>Digital wellness /10 is the share of earned credit not spent as fun time.</summary>
        public object ChildHome(Kid k) => new
        {
            k.Id, k.FullName, k.Photo,
            Level = CurrentMainPlanet(k, "").LevelName,
            SchoolYear = Ref.Cursus.SelectMany(c => c.SchoolYears).FirstOrDefault(y => y.Id == k.SchoolYear)?.Label ?? "",
            DigitalWellness = (k.CreditWon + k.CreditSpentFun == 0 ? 10 : (int)Math.Round(10.0 * k.CreditWon / (k.CreditWon + k.CreditSpentFun))).ToString(),
            k.Balance, k.CreditWon, k.CreditSpentFun, k.LoveMessage,
            ParentPin = Accounts.FirstOrDefault(a => a.Id == k.ParentId)?.Pin,
            ModeAppLabel = Ref.Modes.FirstOrDefault(m => m.Id == k.ModeApp)?.Label,
            LastFreeCredit = k.LastFreeCreditId == 0 ? "" : k.LastFreeCredit.ToString(),
            k.LastFreeCreditId
        };

        public int AddCredit(Kid k, string source, int value, DateTime date)
        {
            k.Balance += value;
            k.CreditWon += value;
            var credit = new CreditEvent(NewId(), k.Id, date, source, value);
            Credits.Add(credit);
            return credit.Id;
        }
        #endregion

        #region Programs and quiz
        static bool Selected(ProgramNode p, ICollection<int> ids) => ids.Contains(p.Id) || (p.Subjects ?? new List<ProgramNode>()).Any(s => Selected(s, ids));

        public object Node(ProgramNode p, ICollection<int> ids) => new
        {
            p.Id, p.Name, p.Photo,
            Subjects = (p.Subjects ?? new List<ProgramNode>()).Select(s => Node(s, ids)).ToList(),
            IsSelected = Selected(p, ids)
        };

        /// <summary>The subjects the child is quizzed on: those touched by its configuration, or all when it has none.</summary>
        public List<int> ChildSubjects(Kid k) => Ref.Programs
            .SelectMany(p => p.Subjects.Where(s => k.SubjectIds.Count == 0 || k.SubjectIds.Contains(p.Id) || Selected(s, k.SubjectIds)))
            .Select(s => s.Id).ToList();

        public int SubjectOfQuestion(int questionId) => Ref.Questions.Where(q => q.Id == questionId).Select(q => subjectOfChapter[q.Chapter]).FirstOrDefault();

        /// <summary>0 never answered, 1 last answer right, 2 last answer wrong.</summary>
        int Status(int childId, int questionId)
        {
            var last = Answers.LastOrDefault(a => a.ChildId == childId && a.QuestionId == questionId);
            return last == null ? 0 : last.Correct ? 1 : 2;
        }

        /// <summary>The right answer of question q is the proposition q.Id * 10.</summary>
        public static bool IsRight(int questionId, int propositionId) => propositionId == questionId * 10;

        /// <summary>20 random questions of the subject, those not yet answered right first.</summary>
        public object Session(Kid k, int subjectId, int order) => new
        {
            IdSubject = subjectId,
            Order = order,
            Questions = Ref.Questions.Where(q => subjectOfChapter[q.Chapter] == subjectId)
                .OrderBy(q => Status(k.Id, q.Id) == 1 ? 1 : 0).ThenBy(_ => Random.Shared.Next()).Take(20)
                .Select(q => new
                {
                    q.Id, IdSession = 0, IdSubjectParent = subjectId, StatusQuestion = Status(k.Id, q.Id), q.Label,
                    Propositions = new[] { q.Answer }.Concat(q.Wrong)
                        .Select((label, i) => new { Id = q.Id * 10 + i, QuestionId = q.Id, Label = label, IsCorrect = i == 0 })
                        .OrderBy(_ => Random.Shared.Next()).ToList()
                }).ToList()
        };

        /// <summary>Percentage of right answers (0..100) of the child, in one subject or all (0), since a date.</summary>
        public double Average(int childId, int subjectId, DateTime since)
        {
            var rows = Answers.Where(a => a.ChildId == childId && (subjectId == 0 || a.SubjectId == subjectId) && a.Date >= since).ToList();
            return rows.Count == 0 ? 0 : 100.0 * rows.Count(a => a.Correct) / rows.Count;
        }

        /// <summary>The quiz credit the app shows: right answers × Alpha, plus Beta per right answer above the child's average.</summary>
        public int QuizCredit(int correct, double average)
        {
            double averagePoints = average / 100.0 * 20;
            double bonus = averagePoints > 0 ? Math.Max((correct - averagePoints) * Beta, 0) : 0;
            return Convert.ToInt32(correct * Alpha + bonus);
        }
        #endregion

        #region Planets
        /// <summary>A subject level rises by one with each session at least half right, up to the last subject planet.</summary>
        public int Level(int childId, int subjectId) => Math.Min(Ref.SubjectPlanets.Max(p => p.MaxDificulty),
            1 + Sessions.Count(s => s.ChildId == childId && s.SubjectId == subjectId && s.Correct * 2 >= s.Total));

        public List<SubjectPlanetOut> SubjectPlanets(int childId, int subjectId, string path)
        {
            int level = Level(childId, subjectId);
            return Ref.SubjectPlanets.OrderBy(p => p.MaxDificulty)
                .Select(p => new SubjectPlanetOut(subjectId, SubjectName(subjectId), p.PlanetName, path + "/" + p.Photo, p.MaxDificulty <= level, p.MaxDificulty))
                .ToList();
        }

        /// <summary>A main planet is reached when the credit won covers its cost; PercentageLevel is the way to the next one.</summary>
        public List<MainPlanetOut> MainPlanets(Kid k, string path)
        {
            var planets = Ref.MainPlanets.OrderBy(p => p.Cost).ToList();
            return planets.Select((p, i) =>
            {
                bool reached = k.CreditWon >= p.Cost;
                double percentage = !reached ? 0 : i + 1 == planets.Count || k.CreditWon >= planets[i + 1].Cost ? 1
                    : (double)(k.CreditWon - p.Cost) / (planets[i + 1].Cost - p.Cost);
                return new MainPlanetOut(p.Order, p.Name, path + "/" + p.Photo, p.LevelName, percentage, reached, p.Order, p.Cost);
            }).ToList();
        }

        public MainPlanetOut CurrentMainPlanet(Kid k, string path)
        {
            var planets = MainPlanets(k, path);
            return planets.LastOrDefault(p => p.IsLocked) ?? planets[0];
        }
        #endregion
    }
}
