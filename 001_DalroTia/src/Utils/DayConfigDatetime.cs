/*
 * One time slot with its day, slot type and activation flag. Its start and end are full dates,
 * which ConvertTimeServices builds from stored times of day.
 */
using DalroTia.Models;
using System;

namespace DalroTia.Utils
{
    public class DayConfigDatetime
    {
        public int Id { get; set; }
        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }
        public int ChildId { get; set; }
        public TimeConfig Timeconfig { get; set; }
        public DayReference DayReference { get; set; }        
        public int DayReferenceId { get; set; }
        public int TimeConfigId { get; set; }
        public bool IsActivate { get; set; }
        public bool ExpanderProp { get; set; }
    }
}
