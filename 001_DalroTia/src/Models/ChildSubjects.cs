using System.Collections.Generic;

namespace DalroTia.Models
{
    /// <summary>
    /// The school year (label and id) of a child and its programs with their subjects.
    /// </summary>
    public class ChildSubjects
    {
        public string SchoolYearLabel { get; set; }
        public int IdSchoolYear { get; set; }
        public List<Program> Subjects { get; set; }
    }
}
