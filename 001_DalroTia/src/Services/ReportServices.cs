using DalroTia.Interfaces;
using DalroTia.RestClients;
using System.Threading.Tasks;
using System;

namespace DalroTia.Services
{
    //Service for the Child report
    public class ReportServices : IReportServices
    {
        /// <summary>
        /// Holds no state, so building several instances has no side effects.
        /// </summary>
        public ReportServices()
        {
        }
        //Service method to get  the avarage total of child 
        public async Task<ResponseMessageObject> GetAvarageTotal(string ChoicePeriod, int idChild)
        {
            // Same call as GetAvarageTotal in GetChildServices; keep the two in step.
            ReportrestClient report_Rest = new ReportrestClient();
            return await report_Rest.GetAvarageTotal(ChoicePeriod, idChild);

        }
        //Service method to get  the avarage program of child 
        public async Task<ResponseMessageObject> GetAvaragePrograms(string ChoicePeriod, int idChild)
        {
            ReportrestClient report_Rest = new ReportrestClient();
            // The period string passes through unchecked.
            return await report_Rest.GetAvaragePograms(ChoicePeriod, idChild);

        }

        //Service method to get  max difficult level of child success 
        public async Task<ResponseMessageObject> GetMaxDefLevel(int idChild)
        {
            ReportrestClient report_Rest = new ReportrestClient();
            // Takes only the child id, with no period, unlike most report calls here.
            return await report_Rest.GetMaxDifLevel(idChild);

        }

        //Service method to get success exercice of child 
        public async Task<ResponseMessageObject> GetSuccExercices(int idChild)
        {
            ReportrestClient report_Rest = new ReportrestClient();
            // Also has no period argument, so the server decides the range.
            return await report_Rest.GetSuccExercies(idChild);

        }

        // to get the least success programs of child 
        public async Task<ResponseMessageObject> GetLeastPrograms(int idChild)
        {
            ReportrestClient report_Rest = new ReportrestClient();
            // Also has no period; only the child id is sent.
            return await report_Rest.GetLeastPrograms(idChild);

        }

        //to get the test achieved count of child 
        public async Task<ResponseMessageObject> GetTestAchieved(string PeriodChoice, int idChild)
        {
            ReportrestClient report_Rest = new ReportrestClient();
            // Period comes first and child id second, as in every period call here.
            return await report_Rest.GetTestAchieved(PeriodChoice, idChild);
        }

        //to get the test achieved avarage by schoolyear 
        public async Task<ResponseMessageObject> GetAverageBySchoolYear(string PeriodChoice, int idChild)
        {
            ReportrestClient report_Rest = new ReportrestClient();
            // Passes the same period string, unchanged, to the school-year average.
            return await report_Rest.GetAverageBySchoolYear(PeriodChoice, idChild);

        }

        //to get the acheived chaallenge count 
        public async Task<ResponseMessageObject> GetChallenge(string PeriodChoice, int idChild)
        {
            ReportrestClient report_Rest = new ReportrestClient();
            // Counts achieved challenges, which is not the challenge list from GetChildServices.
            return await report_Rest.GetChallanges(PeriodChoice, idChild);
        }

        //to get the good behavior count 
        public async Task<ResponseMessageObject> GetGoodBehavior(string PeriodChoice, int idChild)
        {
            ReportrestClient report_Rest = new ReportrestClient();
            // The period is not parsed or checked here.
            return await report_Rest.GetGoodBehavior(PeriodChoice, idChild);
        }

        //to get the got won gift count 
        public async Task<ResponseMessageObject> GetGiftCount(string PeriodChoice, int idChild)
        {
            ReportrestClient report_Rest = new ReportrestClient();
            // Counts gifts won in the given period.
            return await report_Rest.GetGiftCount(PeriodChoice, idChild);
        }

        //to get the credit earnad  count 
        public async Task<ResponseMessageObject> GetCreditEarnead(string PeriodChoice, int idChild)
        {
            ReportrestClient report_Rest = new ReportrestClient();
            // The period is passed as given, with no parsing here.
            return await report_Rest.GetCreditEarned(PeriodChoice, idChild);
        }

        //to get the Balance count 
        public async Task<ResponseMessageObject> GetBalance(string PeriodChoice, int idChild)
        {
            ReportrestClient report_Rest = new ReportrestClient();
            // The balance comes from GetCreditGotValueBy, whose name differs from this method's.
            return await report_Rest.GetCreditGotValueBy(PeriodChoice, idChild);
        }
    }
}
