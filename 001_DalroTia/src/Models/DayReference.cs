using SQLite;

namespace DalroTia.Models
{
    /// <summary>
    /// Day of the week: Label is the English day name (as DayOfWeek prints it), Name is shown.
    /// </summary>
    public class DayReference
    {
        [PrimaryKey]
        public int Id { get; set; }
        public string Label { get; set; }
        public string Name { get; set; }
        public int Order { get; set; }
    }
}
