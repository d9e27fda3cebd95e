using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using CommonServiceLocator;
using DalroTia.Models;
using DalroTia.Services;
using DalroTia.Utils;
using DalroTia.ViewModels;
using DalroTia.Views;
using DalroTia.Views.BottomPopup;
using DalroTia.Views.ContentViewsTime;
using Microcharts;
using Rg.Plugins.Popup.Services;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xunit;

using static DalroTia.Tests.AppHost;

namespace DalroTia.Tests
{
    /// <summary>Time slots, modes, programs and reports, run from the parent home (or the child home) as a tap runs them.</summary>
    public class TimeProgramReportTests
    {
        #region Helpers
        static async Task Until(Func<bool> condition, int seconds = 10)
        {
            var end = DateTime.Now.AddSeconds(seconds);
            // A list the app is refilling on another thread may throw while it is read: read it again.
            bool Met() { try { return condition(); } catch (InvalidOperationException) { return false; } }
            while (!Met())
            {
                Assert.True(DateTime.Now < end, "condition not met in time");
                await Task.Delay(50);
            }
        }

        /// <summary>A fresh install with a logged parent and one activated child "Lina"; returns the child id.</summary>
        static async Task<int> ParentWithChild(int schoolYear = 0)
        {
            AppHost.FreshInstall();
            // A new address on each run gives every test its own parent account.
            var email = Guid.NewGuid().ToString("N") + "@exemple.fr";
            var login = (ParentLoginResponse)(await new ParentServices().CreateUserParent(new Parent
            { FirstName = "Nadia", LastName = "Nadia", Email = email, Password = "secret1", PinCode = "0000" })).MyObject;
            Settings._codeIdParentKey = login.ParentId;
            // The login response carries the credentials in Base64, decoded to UTF-8 text here
            // before they are stored.
            Settings._userNameAuth = Encoding.UTF8.GetString(Convert.FromBase64String(login.AuthenticationUsername));
            Settings._passwordAuth = Encoding.UTF8.GetString(Convert.FromBase64String(login.AuthenticationPassword));
            return await AddChild("Lina", schoolYear);
        }

        static async Task<int> AddChild(string name, int schoolYear)
        {
            var cursus = (List<CursusYear>)(await new AddChiledServices().GetListCursusYear()).MyObject;
            var added = (ChildActivationCodeViewModel)(await new AddChiledServices().AddChild(new Child
            {
                Age = 9, Photo = "enfant.png", Gender = "Girl", FullName = name, Description = "Description", Parent = Settings._codeIdParentKey,
                ModeApp = 1, SchoolYear = schoolYear == 0 ? cursus[0].SchoolYears[0].Id : schoolYear, ActivationCode = String.Empty
            })).MyObject;
            // Scanning the activation code is what activates the child.
            await new CQrCodeService().ScanQrCodeChild(added.ActivationCode);
            return added.IdChild;
        }

        /// <summary>The child answers one session, all right but the last; returns the average in percent and the right answers.</summary>
        static async Task<(double Average, int Right)> AnswerASession(int idChild)
        {
            var quiz = new CQuestionService();
            var session = ((List<SessionQuestions>)(await quiz.GetSessionsByChild(idChild)).MyObject).First();
            var answers = session.Questions.Select((q, i) =>
            {
                // This takes the right proposition for every question but the last and a wrong one
                // for the last. Every question needs at least one of each, or First throws.
                var p = q.Propositions.First(x => x.IsCorrect == (i < session.Questions.Count - 1));
                return new Answer { IdQuestion = q.Id, IdProposition = p.Id, IsCorrect = p.IsCorrect };
            }).ToList();
            await quiz.GPostAnswersChild(new SessionResponseChild
            { IdChild = idChild, IdSubject = session.Questions[0].IdSubjectParent, DateCreation = DateTime.Now, Answers = answers });
            // With 5 questions, 4 are right: 100 × 4 / 5 = 80.0. With 3 questions, 66.666… rounds
            // to 66.7.
            return (Math.Round(100.0 * (answers.Count - 1) / answers.Count, 1), answers.Count - 1);
        }

        /// <summary>Boots to the parent home and waits for the child's card.</summary>
        static async Task<PHomeViewModel> Home(int idChild)
        {
            var home = (PHomeViewModel)AppHost.Launch().BindingContext;
            // The ?. keeps the wait polling while the list is still unset.
            await Until(() => home.ListChildActive?.Any(c => c.Id == idChild) == true);
            return home;
        }

        static async Task<T> Opened<T>() where T : Page
        {
            // This also waits for the popup stack to empty, so a page still under a closing popup
            // does not count as opened.
            await Until(() => AppHost.Shown is T && PopupNavigation.Instance.PopupStack.Count == 0);
            return (T)AppHost.Shown;
        }

        /// <summary>Child card menu → "Plages horaires", as the menu's tap handler runs it.</summary>
        static async Task<PTimeConfigViewModel> OpenTimeConfig(PHomeViewModel home, int idChild)
        {
            home.MenuChildCommand.Execute(home.ListChildActive.First(c => c.Id == idChild));
            await Until(() => PopupNavigation.Instance.PopupStack.LastOrDefault() is PMenuChildPopup);
            var menu = PopupNavigation.Instance.PopupStack.Last();
            // The menu's private tap handler is found by name. Renaming it in PMenuChildPopup
            // breaks this only at run time, through a null method.
            typeof(PMenuChildPopup).GetMethod("ManagementTime_Tapped", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(menu, new object[] { menu, EventArgs.Empty });
            var vm = (PTimeConfigViewModel)(await Opened<PTimeConfigPage>()).BindingContext;
            // The page is returned only once all three slot lists are filled.
            await Until(() => vm.ListDayWorkConfig.Count > 0 && vm.ListDayFunConfig.Count > 0 && vm.ListDayBedConfig.Count > 0);
            return vm;
        }

        /// <summary>
        /// The filter picks the slot kind: these tests use "w" with the study list and "f" with the
        /// free-time list.
        /// </summary>
        static async Task<List<DayConfig>> ServerSlots(int idChild, string filter) =>
            (List<DayConfig>)(await new TimeConfigServices().GetTimeConfigByIdChild(idChild, filter)).MyObject;

        /// <summary>Card "Rapport" → the report page; returns its view model.</summary>
        static async Task<MainReportViewModel> OpenReport(PHomeViewModel home, int idChild)
        {
            home.ReportCommand.Execute(idChild);
            var vm = (MainReportViewModel)(await Opened<MainReportPage>()).BindingContext;
            await Until(() => vm.VisibilityEducationWeekly);
            return vm;
        }

        /// <summary>The report sections the page shows.</summary>
        static string Sections() => string.Join(",", new[] { "EducationWeeklyView", "EducationAllTimeView", "BehaviourView", "CreditView" }
            .Where(name => ((MainReportPage)AppHost.Shown).FindByName<View>(name).IsVisible));

        static T ReportView<T>(string name) where T : BaseViewModel =>
            (T)((MainReportPage)AppHost.Shown).FindByName<View>(name).BindingContext;

        /// <summary>The "Éducation" shortcut of a child's card on the parent home: the programs, once loaded.</summary>
        static async Task<PProgramConfigPage> OpenPrograms(string name)
        {
            // The cards are laid out once the list is set.
            View card = null;
            // First throws while no items list is laid out yet. Until counts that
            // InvalidOperationException as not met and polls again. Every card in the first
            // StackLayout with an items source must be bound to a ChildParent.
            await Until(() => (card = Tree(((ContentPage)AppHost.Shown).Content).OfType<StackLayout>().First(s => BindableLayout.GetItemsSource(s) != null)
                .Children.ToList().FirstOrDefault(c => ((ChildParent)c.BindingContext).FullName == name)) != null);
            TapText(card, "Éducation");
            var page = await Opened<PProgramConfigPage>();
            // The boxes are laid out once the list is set.
            await Until(() => Tree(page).OfType<CheckBox>().Count() == ((PProgramViewModel)page.BindingContext).ListProgram?.Count);
            return page;
        }

        /// <summary>Taps the box of a program.</summary>
        static void Tick(PProgramConfigPage page, DalroTia.Models.Program program)
        {
            // The tap recognizer sits on the box's parent, and Single requires exactly one there.
            var box = (View)Tree(page).OfType<CheckBox>().First(c => c.BindingContext == program).Parent;
            box.GestureRecognizers.OfType<TapGestureRecognizer>().Single().SendTapped(box);
        }

        /// <summary>The parent home, Lina's card "Éducation", tick the first program, then "Choisir les matières".</summary>
        static async Task<(PSubjectPage, PProgramViewModel)> OpenSubjects(int idChild)
        {
            await Home(idChild);
            var page = await OpenPrograms("Lina");
            var programs = (PProgramViewModel)page.BindingContext;
            Tick(page, programs.ListProgram[0]);
            Click(page, "Choisir les matières");
            return (await Opened<PSubjectPage>(), programs);
        }
        #endregion

        [Fact]
        public async Task F1_ParentViewsTheChildTimeSlotsInDayOrder()
        {
            int id = await ParentWithChild();
            var vm = await OpenTimeConfig(await Home(id), id);

            foreach (var list in new[] { vm.ListDayWorkConfig, vm.ListDayFunConfig, vm.ListDayBedConfig })
            {
                // Orders run 1 to 7 with none missing or repeated, and every day starts active.
                Assert.Equal(Enumerable.Range(1, 7), list.Select(d => d.DayReference.Order));
                Assert.All(list, d => Assert.True(d.IsActivate));
            }
            Assert.Equal(new TimeSpan(21, 0, 0), vm.ListDayBedConfig[0].StartTime);
            Assert.Equal("Lundi", vm.ListDayWorkConfig[0].DayReference.Name);
            // The three tabs edit the lists of the page's one view model, which the save sends.
            var tabs = Descendants(AppHost.Shown).Where(e => e is WorkTimeView || e is FunTimeView || e is BedTimeView).ToList();
            Assert.Equal(3, tabs.Count);
            Assert.All(tabs, t => Assert.Same(vm, t.BindingContext));
        }

        [Fact]
        public async Task F2_ParentSavesTheTimeSlotsAndThePageCloses()
        {
            int id = await ParentWithChild();
            var vm = await OpenTimeConfig(await Home(id), id);
            vm.ListDayWorkConfig[0].StartTime = new TimeSpan(16, 0, 0);
            // Index 6 is the day with order 7, the last one.
            vm.ListDayFunConfig[6].IsActivate = false;

            vm.UpdateTimeConfig.Execute(null);

            await Opened<PHomePage>();
            Assert.Equal("Modifications enregistrées", Toast);
            // The value is read back from the server, not the view model, so the check proves the
            // save was sent.
            Assert.Equal(new TimeSpan(16, 0, 0), (await ServerSlots(id, "w")).First(d => d.DayReference.Order == 1).StartTime);
            Assert.False((await ServerSlots(id, "f")).First(d => d.DayReference.Order == 7).IsActivate);
        }

        [Fact]
        public async Task F2_WrongSlotsAreNotSaved()
        {
            int id = await ParentWithChild();
            var vm = await OpenTimeConfig(await Home(id), id);
            // The tuple holds the list entries themselves, so edits made through it reach the view
            // model that the save reads.
            var monday = (Work: vm.ListDayWorkConfig[0], Fun: vm.ListDayFunConfig[0], Bed: vm.ListDayBedConfig[0]);

            // A study slot that ends before it starts, then a bedtime that does not cross midnight: silent stop.
            foreach (var (slot, start, end) in new[] { (monday.Work, 20, 18), (monday.Bed, 20, 23) })
            {
                (var oldStart, var oldEnd) = (slot.StartTime, slot.EndTime);
                (slot.StartTime, slot.EndTime) = (new TimeSpan(start, 0, 0), new TimeSpan(end, 0, 0));
                // The toast is cleared so that the null below proves this attempt raised none.
                VisualElementExtension.LastToast = null;
                vm.UpdateTimeConfig.Execute(null);
                Assert.Null(Toast);
                Assert.IsType<PTimeConfigPage>(AppHost.Shown);
                (slot.StartTime, slot.EndTime) = (oldStart, oldEnd);
            }

            // Overlaps within a day name the day and the slot, bedtime included.
            monday.Fun.StartTime = new TimeSpan(18, 0, 0);
            vm.UpdateTimeConfig.Execute(null);
            await Until(() => Toast == "Lundi : certaines plages se chevauchent, vérifier la plage Temps libre");
            // Monday goes back to 19:00 before Tuesday is changed, so the next toast can only be
            // Tuesday's.
            monday.Fun.StartTime = new TimeSpan(19, 0, 0);
            // Tuesday's free time now runs to 22:00.
            vm.ListDayFunConfig[1].EndTime = new TimeSpan(22, 0, 0);
            vm.UpdateTimeConfig.Execute(null);
            await Until(() => Toast == "Mardi : certaines plages se chevauchent, vérifier la plage Temps de sommeil");

            Assert.IsType<PTimeConfigPage>(AppHost.Shown);
            // The server still holds the Tuesday end from before the edits, so none of the refused
            // saves went out.
            Assert.Equal(new TimeSpan(20, 30, 0), (await ServerSlots(id, "f"))[1].EndTime);
        }

        [Fact]
        public async Task F3_ParentChangesTheChildModeFromTheCard()
        {
            int id = await ParentWithChild();
            var home = await Home(id);
            home.ModeCommand.Execute(id);
            await Until(() => PopupNavigation.Instance.PopupStack.LastOrDefault() is PModePopUp);
            var popup = (PModePopUp)PopupNavigation.Instance.PopupStack.Last();
            var vm = (PModeViewModel)popup.BindingContext;
            await Until(() => vm.ListModeApp?.Count == 3);

            // A mode the server does not know is refused and the popup stays.
            VisualElementExtension.LastToast = null;
            // The mode id "99" goes out on the view model's message key.
            MessagingCenter.Send("99", "PModeViewModel");
            await Until(() => Toast == "La mise à jour n'a pas été effectuée" && !vm.IsBusy);
            Assert.Same(popup, PopupNavigation.Instance.PopupStack.Last());

            var modes = Descendants(popup).OfType<CollectionView>().First();
            // Selecting the item saves it. The card must then show the name at index 1, so mode id
            // 2 is expected to sit there.
            modes.SelectedItem = vm.ListModeApp.First(m => m.Id == 2);

            await Until(() => PopupNavigation.Instance.PopupStack.Count == 0
                && home.ListChildActive.FirstOrDefault(c => c.Id == id)?.ModeAppName == vm.ListModeApp[1].Name);
        }

        /// <summary>
        /// Depth first, each element comes before its own descendants, at every depth.
        /// </summary>
        static IEnumerable<Element> Descendants(Element root) =>
            ((IElementController)root).LogicalChildren.SelectMany(c => new[] { c }.Concat(Descendants(c)));

        [Fact]
        public async Task F4_TheActiveSlotSetsTheRateAndCapsAutoPilotAtItsEnd()
        {
            AppHost.FreshInstall();
            AppHost.Launch();
            // The store is emptied first, so the slot inserted here is the only one that can be
            // active.
            var sqlite = ServiceLocator.Current.GetInstance<ISQLiteServices>();
            await sqlite.DeleteDataBase();
            var now = DateTime.Now.TimeOfDay;
            // The end is twenty minutes from now, held at 23:59:59 so the slot ends today. At
            // 23:50 it is 23:59:59, not 00:10.
            var end = TimeSpan.FromTicks(Math.Min(now.Add(TimeSpan.FromMinutes(20)).Ticks, new TimeSpan(23, 59, 59).Ticks));
            // The label carries today's weekday name. The later slot carries yesterday's.
            var day = new DayReference { Id = 1, Label = DateTime.Now.DayOfWeek.ToString(), Name = "Aujourd'hui", Order = 1 };
            await sqlite.InsertOrUpdateTimesConfig(new List<DayConfig> { new DayConfig
            {
                // Starting at midnight, the slot always covers the current time.
                Id = 1, ChildId = 3, IsActivate = true, StartTime = TimeSpan.Zero, EndTime = end, DayReferenceId = 1, DayReference = day,
                TimeconfigId = 1, Timeconfig = new TimeConfig { Id = 1, Label = "FunTime", Name = "Temps libre" }
            } });
            var convert = ServiceLocator.Current.GetInstance<IConvertTimeServices>();
            Assert.Equal("FunTime", (await convert.GetTimeConfigCoef()).Timeconfig.Label);

            // AutoPilot: 500 credits are far more than the minutes left, so the slot end caps them.
            Settings._ModeApp = "AutoPilot";
            var capped = await convert.CalculateTimeMinutes(500);
            // No more than the 20 minutes left in the slot can be granted.
            Assert.InRange(capped.TimeMinutes, 0, 20);
            Assert.Contains("jusqu’au prochain changement de mode", capped.BodyMsg);

            // Holiday: the mode coefficient applies whatever the slot (tier 1: 50 / C1 2 = 25, times CoffHoliday 3).
            Settings._ModeApp = "Holiday";
            Assert.Equal(75, (await convert.CalculateTimeMinutes(50)).TimeMinutes);

            // Yesterday's bedtime, from 21:00 until 20 minutes from now, still runs: its rate applies and its end caps AutoPilot.
            var yesterday = new DayReference { Id = 1, Label = DateTime.Now.AddDays(-1).DayOfWeek.ToString(), Name = "Hier", Order = 1 };
            await sqlite.InsertOrUpdateTimesConfig(new List<DayConfig> { new DayConfig
            {
                Id = 1, ChildId = 3, IsActivate = true, StartTime = new TimeSpan(21, 0, 0), EndTime = end, DayReferenceId = 1, DayReference = yesterday,
                TimeconfigId = 1, Timeconfig = new TimeConfig { Id = 1, Label = "BedTime", Name = "Temps de sommeil" }
            } });
            Assert.Equal("BedTime", (await convert.GetTimeConfigCoef())?.Timeconfig.Label);
            Settings._ModeApp = "AutoPilot";
            capped = await convert.CalculateTimeMinutes(500);
            Assert.InRange(capped.TimeMinutes, 0, 20);
            Assert.Contains("jusqu’au prochain changement de mode", capped.BodyMsg);
            // The database is the process's one: the slot must not reach later tests.
            await sqlite.DeleteDataBase();
        }

        [Fact]
        public async Task G1_ParentViewsTheChildProgramsAndTicksOne()
        {
            int id = await ParentWithChild();
            var cursus = (List<CursusYear>)(await new AddChiledServices().GetListCursusYear()).MyObject;
            var home = await Home(id);
            home.EducationCommand.Execute(id);
            var vm = (PProgramViewModel)(await Opened<PProgramConfigPage>()).BindingContext;
            await Until(() => vm.ListProgram != null);

            Assert.Equal(cursus[0].SchoolYears[0].Label, vm.SchoolYearLabel);
            Assert.NotEmpty(vm.ListProgram[0].Subjects);
            // The command toggles, so the second call below unticks the program.
            vm.SelectProgram.Execute(vm.ListProgram[0].Id);
            Assert.True(vm.ListProgram[0].IsSelected);
            // The selection lives in static lists that are shared across the whole process.
            Assert.Equal(new[] { vm.ListProgram[0].Id }, StaticList.ListIdProgramSelected);
            Assert.Equal(cursus[0].SchoolYears[0].Id, StaticList.IdSchoolYear);
            vm.SelectProgram.Execute(vm.ListProgram[0].Id);
            Assert.Empty(StaticList.ListIdProgramSelected);
        }

        [Fact]
        public async Task G2_ParentPicksSubjectsOfTheTickedProgram()
        {
            int id = await ParentWithChild();
            var (subjects, programs) = await OpenSubjects(id);
            var vm = (PSubjectViewModel)subjects.BindingContext;
            await Until(() => vm.ListProgramSubject != null);
            Assert.Equal(programs.ListProgram[0].Id, Assert.Single(vm.ListProgramSubject).Id);

            var subject = vm.ListProgramSubject[0].Subjects[0];
            // The page handler is called directly, with a Frame bound to the subject standing as
            // the tapped sender.
            subjects.SubjectSelected(new Frame { BindingContext = subject }, EventArgs.Empty);
            var chosen = (PSelectedSubjectViewModel)(await Opened<PSelectedSubjectPage>()).BindingContext;
            await Until(() => chosen.ProgramSubject == subject);
            subject.Subjects[0].IsSelected = true;
            Click(AppHost.Shown, "Save");
            Assert.Equal(new[] { subject.Subjects[0].Id }, StaticList.configSubjects.SubjectIds);
            // Deselected and saved again: it is no longer chosen.
            subject.Subjects[0].IsSelected = false;
            subject.Subjects[1].IsSelected = true;
            Click(AppHost.Shown, "Home");

            await Opened<PSubjectPage>();
            Assert.Equal(new[] { subject.Subjects[1].Id }, StaticList.configSubjects.SubjectIds);
            Assert.Equal(id, StaticList.configSubjects.IdChild);
            Assert.Equal(StaticList.IdSchoolYear, StaticList.configSubjects.IdSchoolYear);
        }

        [Fact]
        public async Task G2_TheSubjectChoiceStartsFromTheProgramsSavedForThisChild()
        {
            int lina = await ParentWithChild();
            int sami = await AddChild("Sami", 0);
            // Subject 100 is saved for Sami only. The single program expected later, id 1, is the
            // one that holds it.
            await new StaticDataServices().PostListSubjects(new ConfigSubjects { IdChild = sami, SubjectIds = { 100 } });
            await Home(sami);
            // Lina's programs: the second one ticked, then back.
            var page = await OpenPrograms("Lina");
            // This tick is on Lina's programs and must not carry into Sami's choice.
            Tick(page, ((PProgramViewModel)page.BindingContext).ListProgram[1]);
            TapIcon(page, "returnArrow.png");
            await Opened<PHomePage>();

            // Sami's programs, nothing ticked: the choice starts from the program of Sami's saved subject.
            page = await OpenPrograms("Sami");
            Click(page, "Choisir les matières");
            var subjects = (PSubjectViewModel)(await Opened<PSubjectPage>()).BindingContext;
            await Until(() => subjects.ListProgramSubject != null);
            Assert.Equal(1, Assert.Single(subjects.ListProgramSubject).Id);
        }

        [Fact]
        public async Task G3_ParentSavesTheChosenSubjects()
        {
            int id = await ParentWithChild();
            var (subjects, _) = await OpenSubjects(id);
            var vm = (PSubjectViewModel)subjects.BindingContext;
            StaticList.configSubjects.IdChild = id;
            // The 100 is given twice, yet the server keeps it once: 100, 101.
            StaticList.configSubjects.SubjectIds.AddRange(new[] { 100, 101, 100 });

            vm.SendConfig.Execute(null);

            Func<Task<List<int>>> saved = async () => ((ChildSubjects)(await new StaticDataServices().GetProgramsList(id)).MyObject)
                .Subjects.SelectMany(p => p.Subjects).SelectMany(s => s.Subjects ?? new List<DalroTia.Models.Program>()).Where(s => s.IsSelected).Select(s => s.Id).ToList();
            var end = DateTime.Now.AddSeconds(10);
            // Its own loop, because the condition is async. Running out of time does not fail
            // here; the Assert after it does.
            while ((await saved()).Count == 0 && DateTime.Now < end)
                await Task.Delay(50);
            Assert.Equal(new[] { 100, 101 }, await saved());

            // With no choice at all, nothing is sent.
            StaticList.configSubjects = null;
            vm.SendConfig.Execute(null);
            Assert.Equal(new[] { 100, 101 }, await saved());
        }

        [Fact]
        public async Task H1_ParentOpensTheReportAndPicksTabsAndPeriods()
        {
            int id = await ParentWithChild();
            var vm = await OpenReport(await Home(id), id);
            var page = AppHost.Shown;
            // Weekly is the default period and is stored as "W". Monthly is "M" and All Time is
            // "A".
            Assert.Equal("W", StaticList.LabelChoice);
            Assert.Equal("EducationWeeklyView", Sections());

            TapText(page, "Comportement");
            Assert.Equal("BehaviourView", Sections());
            // Behaviour offers Monthly first. Credits offer Daily instead.
            Assert.Equal(new[] { "Monthly", "Weekly", "All Time" }, vm.Popup.ItemsSource);
            Click(page, "Weekly");
            Assert.True(vm.Popup.IsShown);
            vm.Popup.SelectItem("Monthly");
            Assert.Equal("M", StaticList.LabelChoice);
            Assert.Equal("Monthly", page.FindByName<Button>("PeriodButton").Text);

            TapText(page, "Crédits");
            Assert.Equal("CreditView", Sections());
            Assert.Equal(new[] { "Daily", "Weekly", "All Time" }, vm.Popup.ItemsSource);
            TapText(page, "Éducation");
            Assert.Equal("EducationWeeklyView", Sections());
            // Under Éducation, All Time swaps the weekly view for the all-time one.
            vm.Popup.SelectItem("All Time");
            Assert.Equal("EducationAllTimeView", Sections());
            Assert.Equal("A", StaticList.LabelChoice);
        }

        [Fact]
        public async Task H2_WeeklyEducationReportComparesTheChildWithClassmates()
        {
            int id = await ParentWithChild();
            double average = (await AnswerASession(id)).Average;
            await AnswerASession(await AddChild("Sami", 0));
            // Two classmates, so the chart's lowest and highest are two children.
            await AddChild("Yanis", 0);
            await OpenReport(await Home(id), id);
            var weekly = ReportView<PEducationWeeklyViewModel>("EducationWeeklyView");

            await Until(() => weekly.ChartItems != null && weekly.TestAchievedCount == 1);
            Assert.Equal(average, weekly.AverageTotal.AveragePercentage);
            Assert.Equal(average, Assert.Single(weekly.ListAverageProgram).Average);
            Assert.Equal(3, ((LineChart)weekly.ChartItems).Entries.Count());
            // The comparison stores its average as a float, so the double is cast before
            // comparing.
            Assert.Contains(weekly.ListComparison, c => c.Id == id && c.Average == (float)average);
        }

        [Fact]
        public async Task H3_AllTimeEducationReport()
        {
            int id = await ParentWithChild();
            double average = (await AnswerASession(id)).Average;
            var vm = await OpenReport(await Home(id), id);
            vm.Popup.SelectItem("All Time");
            var all = ReportView<PEducationATViewModel>("EducationAllTimeView");

            await Until(() => all.SuccExrcices == 1 && all.ListleastAverageProgram != null);
            Assert.Equal(2, all.MaxDefLevel);
            Assert.Equal(average, Assert.Single(all.ListBestAverageProgram).Average);
            Assert.Equal(average, Assert.Single(all.ListleastAverageProgram).Average);
        }

        [Fact]
        public async Task H4_BehaviourReport()
        {
            int id = await ParentWithChild();
            await new AddCreditServices().AddCredit(new Credit { ChildId = id, FrequencyId = 1, Value = 5 });
            var vm = await OpenReport(await Home(id), id);
            vm.BehaviourClick.Execute(null);
            var behaviour = ReportView<ReportComportementViewModel>("BehaviourView");

            await Until(() => behaviour.BehaviorCount == 1);
            Assert.Equal(0, behaviour.ChallengeCount);
            Assert.Equal(0, behaviour.GiftCount);
        }

        [Fact]
        public async Task H5_CreditReport()
        {
            int id = await ParentWithChild();
            int right = (await AnswerASession(id)).Right;
            await new AddCreditServices().AddCredit(new Credit { ChildId = id, FrequencyId = 1, Value = 5 });
            var vm = await OpenReport(await Home(id), id);
            vm.CreditClick.Execute(null);
            var credit = ReportView<ReportComportementViewModel>("CreditView");

            // One quiz credit of two per right answer, and the free credit.
            await Until(() => credit.CreditEarned == 2 && credit.Balance == 2 * right + 5);
        }

        [Fact]
        public async Task H6_ChildOpensTheirOwnReport()
        {
            int id = await ParentWithChild();
            await AnswerASession(id);
            Settings._childIdKey = id;
            // Reset so that no child clicked earlier in the process carries into this launch.
            StaticList.PChildClickedId = 0;
            AppHost.GrantAllPermissions();
            var main = Assert.IsType<CHomeMainPage>(AppHost.Launch());
            CHomePage home = null;
            // Single throws until the page exists, and Until retries on that exception.
            await Until(() => (home = Descendants(main).OfType<CHomePage>().Single()) != null);

            Click(home, "Mon rapport");

            await Opened<MainReportPage>();
            var weekly = ReportView<PEducationWeeklyViewModel>("EducationWeeklyView");
            await Until(() => weekly.TestAchievedCount == 1 && Sections() == "EducationWeeklyView");
        }

        [Fact]
        public async Task H_APeriodWithNoDataShowsZerosAndNoChart()
        {
            var cursus = (List<CursusYear>)(await new AddChiledServices().GetListCursusYear()).MyObject;
            // The child is put in the last year of the last cursus and answers nothing, so the
            // report has no data.
            int id = await ParentWithChild(cursus.Last().SchoolYears.Last().Id);
            var vm = await OpenReport(await Home(id), id);
            var weekly = ReportView<PEducationWeeklyViewModel>("EducationWeeklyView");
            await Until(() => weekly.AverageTotal != null);
            Assert.Equal(0, weekly.AverageTotal.AveragePercentage);
            Assert.Equal(0, weekly.TestAchievedCount);
            // The weekly lists stay null when there is no data, while the all-time lists below
            // come back empty.
            Assert.Null(weekly.ListAverageProgram);
            Assert.Null(weekly.ChartItems);

            vm.Popup.SelectItem("All Time");
            var all = ReportView<PEducationATViewModel>("EducationAllTimeView");
            await Until(() => all.ListleastAverageProgram != null);
            Assert.Empty(all.ListBestAverageProgram);
            Assert.Equal(0, all.MaxDefLevel);
        }
    }
}
