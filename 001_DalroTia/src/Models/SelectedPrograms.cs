using System.Collections.Generic;

namespace DalroTia.Models
{
    /// <summary>
    /// Programs chosen for a school year, to get their subjects.
    /// </summary>
    public class SelectedPrograms
    {
        public int IdSchoolYear { get; set; }
        public List<int> ProgramIds { get; set; }
    }
}
