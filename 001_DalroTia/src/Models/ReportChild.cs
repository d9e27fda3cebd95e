using SQLite;

namespace DalroTia.Models
{
    /// <summary>
    /// Local report table; no column besides its key is read yet.
    /// </summary>
    public class ReportChild
    {
        [PrimaryKey]
        public int Id { get; set; }
    }
}
