using System;
using System.Linq;
using System.Threading.Tasks;
using CommonServiceLocator;
using DalroTia.Models;
using DalroTia.Services;
using DalroTia.Utils;
using Xunit;

namespace DalroTia.Tests
{
    public class LocalRulesTests
    {
        /// <summary>Boots the app and empties the one database of the process (DeleteDataBase keeps the tables).</summary>
        private static async Task<ISQLiteServices> FreshDatabase()
        {
            AppHost.FreshInstall();
            AppHost.Launch();
            var sqlite = ServiceLocator.Current.GetInstance<ISQLiteServices>();
            // The process shares one database, so each test clears its rows here instead of
            // recreating it.
            await sqlite.DeleteDataBase();
            return sqlite;
        }

        /// <summary>Stores a session and its open questions as the watchdog does (insert or replace); returns its id.</summary>
        private static async Task<int> AddSession(ISQLiteServices sqlite, int subject, int order, int questions, int firstQuestionId)
        {
            var id = await sqlite.InsertChildQuestionsSession(new Session { Name = "S" + order, IdSubject = subject, Order = order, DateCreation = DateTime.Now });
            // Question ids begin at firstQuestionId. Tests give each session its own range (1,
            // 100) so that insert-or-replace does not overwrite another session's questions.
            await sqlite.InsertOrUpdateChildQuestions(Enumerable.Range(firstQuestionId, questions).Select(q => new Question
            {
                Id = q, IdSession = id, IdSubjectParent = subject, StatusQuestion = 0, Label = "Q" + q,
                Propositions = new[] { new Proposition { Id = q, Label = "P" + q, IsCorrect = true } }.ToList()
            }).ToList());
            return id;
        }

        [Theory]
        [InlineData(20, true)]
        [InlineData(21, false)]
        public async Task ChooseChildSession_PicksOnlyASessionOfExactlyTwentyQuestions(int questionsOfSecond, bool secondChosen)
        {
            var sqlite = await FreshDatabase();
            // The first session comes first in order but holds 19 questions, so it is never a candidate.
            await AddSession(sqlite, subject: 5, order: 1, questions: 19, firstQuestionId: 1);
            var second = await AddSession(sqlite, subject: 5, order: 2, questions: questionsOfSecond, firstQuestionId: 100);

            // A result of 0 means no session was chosen.
            Assert.Equal(secondChosen ? second : 0, await sqlite.ChooseChildSession());
        }

        [Theory]
        // Child starts with Balance 10, CreditWon 4, CreditSpentFun 1; 3 coins move.
        [InlineData(true, false, 13, 7, 1)]
        [InlineData(false, false, 7, 4, 1)]
        [InlineData(false, true, 7, 4, 4)]
        public async Task UpdateChildCredit_AddsOrTakesCoinsAndKeepsFunTimeApart(bool isAdd, bool isCreditFun, int balance, int creditWon, int creditSpentFun)
        {
            var sqlite = await FreshDatabase();
            await sqlite.InsertOrUpdateChild(new ChildHome { Id = 3, FullName = "Léa", Balance = 10, CreditWon = 4, CreditSpentFun = 1 });

            // Child 3 moves 3 coins. Adding gives Balance 13 and CreditWon 7. Taking gives Balance
            // 7 and leaves CreditWon at 4. Taking for fun time also raises CreditSpentFun from 1
            // to 4. The call is expected to return 1.
            Assert.Equal(1, await sqlite.UpdateChildCredit(3, 3, isAdd, isCreditFun));

            var child = await sqlite.GetChild(3);
            Assert.Equal(balance, child.Balance);
            Assert.Equal(creditWon, child.CreditWon);
            Assert.Equal(creditSpentFun, child.CreditSpentFun);
        }

        [Fact]
        public async Task DeleteChildSessionsWithQuestions_RemovesTheSessionAndItsQuestions()
        {
            var sqlite = await FreshDatabase();
            var gone = await AddSession(sqlite, subject: 5, order: 1, questions: 20, firstQuestionId: 1);
            var kept = await AddSession(sqlite, subject: 6, order: 2, questions: 20, firstQuestionId: 100);

            Assert.Equal(1, await sqlite.DeleteChildSessionsWithQuestions(gone));

            Assert.Empty(await sqlite.GetChildQuestionsSession(gone));
            // Question 1 belonged only to the deleted session.
            Assert.False(await sqlite.IsExistQuestion(1));
            Assert.Equal(20, (await sqlite.GetChildQuestionsSession(kept)).Count);
            Assert.Equal(1, await sqlite.GetChildSessionsCount());
            // The kept session now holds the only 20-question candidate.
            Assert.Equal(kept, await sqlite.ChooseChildSession());
        }

        [Theory]
        // Fresh-install coefficients: Step 30, C1 2, C2 4, C3 8, C4 8; no time slot stored, so the
        // AutoPilot coefficient is CNormalTime 1 with no cap; Holiday 3, Revision 0.17, any other mode 0.
        [InlineData("AutoPilot", 50, 25)]    // tier 1: 50 / 2 = 25
        [InlineData("AutoPilot", 100, 40)]   // tier 2: (100 - 60) / 4 + 30 = 40
        [InlineData("Holiday", 200, 187)]    // tier 3: (200 - 180) / 8 + 60 = 62.5; * 3 = 187.5 -> 187
        [InlineData("Revision", 500, 17)]    // tier 4: (500 - 420) / 8 + 90 = 100; * 0.17 = 17 (trunc of 17.0...)
        [InlineData("", 100, 0)]             // no mode: ModeCoef stays 0
        public async Task CalculateTimeMinutes_FollowsTheCreditTiersAndTheModeCoefficient(string mode, double credits, int minutes)
        {
            // Clearing the database keeps the fresh-install coefficients the cases rely on.
            await FreshDatabase();
            Settings._ModeApp = mode;
            var convert = ServiceLocator.Current.GetInstance<IConvertTimeServices>();

            var result = await convert.CalculateTimeMinutes(credits);

            Assert.Equal(minutes, result.TimeMinutes);
            // The credits are passed back unchanged next to the minutes.
            Assert.Equal(credits, result.CreditToConvert);
            Assert.Equal("vous avez " + minutes + " minutes", result.BodyMsg);
        }
    }
}
