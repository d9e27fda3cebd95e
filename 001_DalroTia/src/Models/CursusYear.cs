using System.Collections.Generic;

namespace DalroTia.Models
{
    /// <summary>
    /// A cursus with its school years; it is chosen and coloured the same way as a school year.
    /// </summary>
    public class CursusYear : SchoolYear
    {
        public List<SchoolYear> SchoolYears { get; set; }
    }
}
