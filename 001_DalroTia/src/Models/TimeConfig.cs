using SQLite;

namespace DalroTia.Models
{
    /// <summary>
    /// Kind of time slot: Label is "WorkTime", "FunTime" or "BedTime", Name is shown to the user.
    /// </summary>
    public class TimeConfig
    {
        [PrimaryKey]
        public int Id { get; set; }
        public string Label { get; set; }
        public string Name { get; set; }
    }
}
