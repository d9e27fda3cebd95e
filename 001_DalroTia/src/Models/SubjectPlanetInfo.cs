namespace DalroTia.Models
{
    /// <summary>
    /// Planet of a subject; IsLocked marks a planet the child has reached.
    /// </summary>
    public class SubjectPlanetInfo
    {
        public int IdSubject { get; set; }
        public string SubjectName { get; set; }
        public string PlanetName { get; set; }
        public string Photo { get; set; }
        public bool IsLocked { get; set; }
        public int MaxDificulty { get; set; }
        /// <summary>
        /// Reached planets are shown fully, the others faded.
        /// </summary>
        public double OpacityImage => IsLocked ? 1.0 : 0.4;
    }
}
