namespace DalroTia.Models
{
    /// <summary>
    /// An event of the date-range calendars, shown by their event template.
    /// </summary>
    public class EventModel
    {
        public string Name { get; set; }
        public string Description { get; set; }
    }
}
