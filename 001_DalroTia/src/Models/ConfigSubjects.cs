using System.Collections.Generic;

namespace DalroTia.Models
{
    /// <summary>
    /// Subjects chosen for a child; SubjectIds starts empty so ids can be added at once.
    /// </summary>
    public class ConfigSubjects
    {
        public int IdChild { get; set; }
        public int IdSchoolYear { get; set; }
        public List<int> SubjectIds { get; set; } = new List<int>();
    }
}
