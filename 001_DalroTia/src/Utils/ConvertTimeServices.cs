/*
 * Converts a credit balance into minutes of app access and back, using four bands of Step minutes
 * each, where a minute costs c1 to c4 credits from Settings. CalculateTimeMinutes maps credits to
 * base minutes and then scales them. In AutoPilot mode the factor comes from the time slot the
 * clock falls in, found by GetTimeConfigCoef, and the result is capped at the slot's end or the
 * next slot's start. In Revision or Holiday mode a fixed per-mode factor applies instead.
 * CalculateCoinsInverse divides by the same factor, and InversFunction undoes the banding.
 */
using DalroTia.Models;
using DalroTia.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace DalroTia.Utils
{
    public class ConvertTimeServices : IConvertTimeServices
    {
        /// <summary>
        /// Source of the stored day and slot configuration; GetTimeConfigCoef and GetNextActualTime
        /// each query it on every call rather than caching.
        /// </summary>
        private readonly ISQLiteServices sQLiteServices;

        public ConvertTimeServices(ISQLiteServices sQLiteServices)
        {
            this.sQLiteServices = sQLiteServices;
        }
        /// <summary>
        /// Returns whole minutes for the credit amount soldec, wrapped in a display message whose
        /// DisplayMsg flag is showMessage. Settings are read on each call, so a change takes effect
        /// on the next conversion.
        /// </summary>
        public async Task<FunTimeConvertMessage> CalculateTimeMinutes(double soldec,bool showMessage=true)
        {
            double timefinale = 0.0;
            var Step = Settings._Step;
            var c1 = Settings._C1;
            var c2 = Settings._C2;
            var c3 = Settings._C3;
            var c4 = Settings._C4;
            var timecoef = 0.0;
            double ModeCoef = 0.0;
            // With positive c values the four conditions are disjoint and exactly one assigns.
            // Example with Step 10, c1 1, c2 2: soldec 25 exceeds 10 but not 30, so the second
            // band gives (25 - 10) / 2 + 10 = 17.5 minutes. A negative soldec falls in the first
            // band and yields negative minutes.
            if (soldec <= Step * c1)
            {
                timefinale = soldec / c1;
            }

            if (Step * (c1) < soldec && soldec <= Step * (c1 + c2))
            {
                timefinale = (soldec - c1 * Step) / (c2) + Step;
            }

            if (Step * (c1 + c2) < soldec && soldec <= Step * (c1 + c2 + c3))
            {
                timefinale = (soldec - (c1 + c2) * Step) / (c3) + Step * 2;
            }

            if (soldec > Step * (c1 + c2 + c3))
            {
                timefinale = (soldec - (c1 + c2 + c3) * Step) / (c4) + Step * 3;
            }
            // nexttime starts as a non-null placeholder and is replaced only when no slot is
            // current, so the AutoPilot cap reads it only in that case.
            var nexttime = new DayConfigDatetime();
            var actueltime = await GetTimeConfigCoef();
            // No slot covers the current time, so the normal-time coefficient applies and today's
            // next slot bounds the grant.
            if (actueltime == null)
            {
                timecoef = Settings._CNormalTime;
                nexttime= await GetNextActualTime();
            }
            else
            {
                // The slot label chooses the coefficient; a label other than the three listed
                // leaves timecoef at 0.
                switch (actueltime.Timeconfig.Label)
                {                    
                    case "WorkTime":
                        {
                            timecoef = Settings._CWorkTime;
                        }
                        break;
                    case "FunTime":
                        {
                            timecoef = Settings._CFunTimeMode;
                        }
                        break;
                    case "BedTime":
                        {
                            timecoef = Settings._CBedTime;
                        }
                        break;
                    default:
                        break;
                }
            }
            // AutoPilot scales the minutes by the slot coefficient and caps them at the time left
            // before the schedule changes.
            if(Settings._ModeApp== "AutoPilot")
            {
                var time1 = timefinale * timecoef ;
                double time2=0.0;
                // time2 is the minutes until the current slot ends, else until the next slot today
                // starts, else time1 + 1 so that Math.Min keeps time1. Example: time1 is 45 and
                // the slot ends in 30 minutes, so the grant becomes 30.
                if (actueltime != null)
                {
                     time2 = (actueltime.EndTime - DateTime.Now).TotalMinutes;
                }else if (nexttime != null)
                {
                    time2 = (nexttime.StartTime - DateTime.Now).TotalMinutes;
                }
                else
                {
                     time2 = (time1) + 1;
                }                    
                timefinale = Math.Min(time1, time2);
                // When the cap wins or ties with time1, the message says the minutes last until
                // the next mode change and asks the user to reconnect afterwards for the rest;
                // CreditToConvert still reports all of soldec.
                if (timefinale == time2)
                {
                    var minutesTime = Convert.ToInt32(Math.Truncate(timefinale));
                    return new FunTimeConvertMessage()
                    { DisplayMsg = showMessage, CreditToConvert = soldec, TimeMinutes = minutesTime, TitleMsg = "Info", BodyMsg = "vous avez " + minutesTime.ToString() + " minutes de fun time jusqu’au prochain changement de mode, merci de vous reconnecter à la fin du temps pour l’obtention du reste" };
                }
            }
            else
            {
                // Outside AutoPilot the slot coefficient is not applied. Only Revision and Holiday
                // set a factor; any other mode leaves ModeCoef at 0, giving 0 minutes.
                switch (Settings._ModeApp)
                {
                    case "Revision":
                        ModeCoef = Settings._CoffRevisionMode;
                        break;
                    case "Holiday":
                        ModeCoef = Settings._CoffHoliday;
                        break;
                }
                timefinale = timefinale * ModeCoef;
            }

            var timefinalint = Convert.ToInt32(Math.Truncate(timefinale));
            return new FunTimeConvertMessage() { DisplayMsg = showMessage, CreditToConvert = soldec, TimeMinutes = timefinalint, TitleMsg = "Info", BodyMsg = "vous avez " + timefinalint.ToString() + " minutes" }; ;
        }

        /// <summary>
        /// Inverse of the banding in CalculateTimeMinutes: returns the credits that buy
        /// timeaccessapp base minutes, adding the full cost of each lower band. Example with Step
        /// 10, c1 1, c2 2: 17.5 minutes is in the second band, so (17.5 - 10) * 2 + 10 * 1 = 25,
        /// the soldec of the forward example.
        /// </summary>
        public async Task<double> InversFunction(double timeaccessapp)
        {
            double credittoconvert = 0;
            var Step = Settings._Step;
            var c1 = Settings._C1;
            var c2 = Settings._C2;
            var c3 = Settings._C3;
            var c4 = Settings._C4;

            if (timeaccessapp <= Step)
            {
                credittoconvert = timeaccessapp * c1;
            }

            if (Step < timeaccessapp && timeaccessapp <= Step *2)
            {
                credittoconvert = (timeaccessapp - Step) * c2 + c1 * Step;
            }

            if (Step*2 < timeaccessapp && timeaccessapp <= Step *3)
            {
                credittoconvert = (timeaccessapp - Step * 2) * c3 + (c1 + c2) * Step;
            }

            if (timeaccessapp > Step * 3)
            {
                credittoconvert = (timeaccessapp - Step * 3) * c4 + (c1 + c2 + c3) * Step;
            }

            return credittoconvert;
        }

        /// <summary>
        /// Returns the credits needed for timeaccessApp minutes under the current slot and mode: it
        /// divides by the factor CalculateTimeMinutes multiplies by, inverts the banding and
        /// truncates toward zero. Unlike the forward path, it applies no cap from slot boundaries.
        /// </summary>
        public async Task<int> CalculateCoinsInverse(double timeaccessApp)
        {
            double timecoef = 0.0;
            double ModeCoef = 0.0;
            var actueltimeandlimit = await GetTimeConfigCoef();
            if (actueltimeandlimit == null)
            {
                timecoef = Settings._CNormalTime;
            }
            else
            {
                switch (actueltimeandlimit.Timeconfig.Label)
                {
                    case "WorkTime":
                        {
                            timecoef = Settings._CWorkTime;
                        }
                        break;
                    case "FunTime":
                        {
                            timecoef = Settings._CFunTimeMode;
                        }
                        break;
                    case "BedTime":
                        {
                            timecoef = Settings._CBedTime;
                        }
                        break;
                    default:
                        break;
                }
            }
            // AutoPilot divides by the slot coefficient and other modes by their per-mode factor;
            // truncation rounds a fractional credit cost down, e.g. 25.9 to 25.
            if (Settings._ModeApp == "AutoPilot")
            {
                var credits = await InversFunction(timeaccessApp / timecoef);
                return Convert.ToInt32(Math.Truncate(credits));
            }
            else
            {
                switch (Settings._ModeApp)
                {
                    case "Revision":
                        ModeCoef = Settings._CoffRevisionMode;
                        break;
                    case "Holiday":
                        ModeCoef = Settings._CoffHoliday;
                        break;
                }
                var credits = await InversFunction(timeaccessApp / ModeCoef );
                return Convert.ToInt32(Math.Truncate(credits));
            }
        }
        /// <summary>
        /// Returns the first active slot of today, or yesterday's bedtime still running after
        /// midnight, that contains the current time, or null when none does.
        /// </summary>
        public async Task<DayConfigDatetime> GetTimeConfigCoef()
        {
            var listdayconfig = new List<DayConfigDatetime>();
            var daynow = DateTime.Now;
            var response = await sQLiteServices.GetChildTimesConfig();
            var actuelday = DateTime.Now.DayOfWeek.ToString();
            var yesterday = DateTime.Now.AddDays(-1).DayOfWeek.ToString();
            // Keeps today's slots plus yesterday's BedTime, which may still be running after
            // midnight; day labels are compared with DayOfWeek names such as "Monday".
            foreach (var item in response.Where(x => x.DayReference.Label == actuelday || (x.DayReference.Label == yesterday && x.Timeconfig.Label.Equals("BedTime"))).ToList())
            {
                // BedTime ends on the following day, so its end date is moved to tomorrow to make
                // the range span midnight; yesterday's bedtime runs from yesterday to today.
                if (item.Timeconfig.Label.Equals("BedTime"))
                {
                    var startdate = item.DayReference.Label == actuelday ? daynow : daynow.AddDays(-1);
                    var tomorrowdate = startdate.AddDays(1);
                    var newitem = new DayConfigDatetime()
                    {
                        ChildId = item.ChildId,
                        DayReference = item.DayReference,
                        DayReferenceId = item.DayReferenceId,
                        StartTime = new DateTime(startdate.Year, startdate.Month, startdate.Day, item.StartTime.Hours, item.StartTime.Minutes, item.StartTime.Seconds, DateTimeKind.Utc),
                        EndTime = new DateTime(tomorrowdate.Year, tomorrowdate.Month, tomorrowdate.Day, item.EndTime.Hours, item.EndTime.Minutes, item.EndTime.Seconds, DateTimeKind.Utc),
                        ExpanderProp = item.ExpanderProp,
                        Id = item.Id,
                        IsActivate = item.IsActivate,
                        Timeconfig = item.Timeconfig,
                        TimeConfigId = item.TimeconfigId
                    };
                    listdayconfig.Add(newitem);
                }
                else
                {
                    // Other slots are placed on today's date, so a slot whose end time is not
                    // after its start time never matches below.
                    var newitem = new DayConfigDatetime()
                    {
                        ChildId = item.ChildId,
                        DayReference = item.DayReference,
                        DayReferenceId = item.DayReferenceId,
                        StartTime = new DateTime(daynow.Year, daynow.Month, daynow.Day, item.StartTime.Hours, item.StartTime.Minutes, item.StartTime.Seconds, DateTimeKind.Utc),
                        EndTime = new DateTime(daynow.Year, daynow.Month, daynow.Day, item.EndTime.Hours, item.EndTime.Minutes, item.EndTime.Seconds, DateTimeKind.Utc),
                        ExpanderProp = item.ExpanderProp,
                        Id = item.Id,
                        IsActivate = item.IsActivate,
                        Timeconfig = item.Timeconfig,
                        TimeConfigId = item.TimeconfigId
                    };
                    listdayconfig.Add(newitem);
                }                
            }
            // The bounds are strict, so a slot is not current at exactly its start or end, and
            // inactive slots are skipped; with overlapping slots the first in the order
            // GetChildTimesConfig returns wins. Example: Monday's BedTime 21:00-07:00 checked
            // Tuesday at 06:00 becomes Monday 21:00 to Tuesday 07:00 and matches.
            return listdayconfig.FirstOrDefault(x => (x.StartTime < DateTime.Now && x.EndTime > DateTime.Now && x.IsActivate));
        }
        /// <summary>
        /// Finds the earliest active slot of today that starts after now, or null when there is
        /// none. Yesterday's BedTime is not considered, and today's BedTime gets tomorrow's end
        /// date. CalculateTimeMinutes calls it only when no slot is current.
        /// </summary>
        private async Task<DayConfigDatetime> GetNextActualTime()
        {
            var listdayconfig = new List<DayConfigDatetime>();
            var daynow = DateTime.Now;
            var response = await sQLiteServices.GetChildTimesConfig();
            var actuelday = DateTime.Now.DayOfWeek.ToString();
            foreach (var item in response.Where(x => x.DayReference.Label == actuelday).ToList())
            {
                if (item.Timeconfig.Label.Equals("BedTime"))
                {
                    var tomorrowdate = DateTime.Now.AddDays(1);
                    var newitem = new DayConfigDatetime()
                    {
                        ChildId = item.ChildId,
                        DayReference = item.DayReference,
                        DayReferenceId = item.DayReferenceId,
                        StartTime = new DateTime(daynow.Year, daynow.Month, daynow.Day, item.StartTime.Hours, item.StartTime.Minutes, item.StartTime.Seconds, DateTimeKind.Utc),
                        EndTime = new DateTime(tomorrowdate.Year, tomorrowdate.Month, tomorrowdate.Day, item.EndTime.Hours, item.EndTime.Minutes, item.EndTime.Seconds, DateTimeKind.Utc),
                        ExpanderProp = item.ExpanderProp,
                        Id = item.Id,
                        IsActivate = item.IsActivate,
                        Timeconfig = item.Timeconfig,
                        TimeConfigId = item.TimeconfigId
                    };
                    listdayconfig.Add(newitem);
                }
                else
                { 
                var newitem = new DayConfigDatetime()
                {
                    ChildId = item.ChildId,
                    DayReference = item.DayReference,
                    DayReferenceId = item.DayReferenceId,
                    StartTime = new DateTime(daynow.Year, daynow.Month, daynow.Day, item.StartTime.Hours, item.StartTime.Minutes, item.StartTime.Seconds, DateTimeKind.Utc),
                    EndTime = new DateTime(daynow.Year, daynow.Month, daynow.Day, item.EndTime.Hours, item.EndTime.Minutes, item.EndTime.Seconds, DateTimeKind.Utc),
                    ExpanderProp = item.ExpanderProp,
                    Id = item.Id,
                    IsActivate = item.IsActivate,
                    Timeconfig = item.Timeconfig,
                    TimeConfigId = item.TimeconfigId
                };
                listdayconfig.Add(newitem);
                }
            }
            // Only start times strictly after now qualify, and OrderBy picks the soonest; e.g.
            // slots at 14:00 and 18:00 checked at 12:00 give 14:00.
            return listdayconfig.Where(x => (x.DayReference.Label == actuelday && x.StartTime > DateTime.Now && x.IsActivate)).
                OrderBy(x=>x.StartTime).FirstOrDefault();
        }
    }
}
