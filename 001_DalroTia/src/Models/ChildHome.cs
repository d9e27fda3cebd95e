using SQLite;

namespace DalroTia.Models
{
    /// <summary>
    /// Home data of the child device (server getChildHomeById), kept as one local row per child.
    /// </summary>
    public class ChildHome
    {
        [PrimaryKey]
        public int Id { get; set; }
        public string FullName { get; set; }
        public string Photo { get; set; }
        public string Level { get; set; }
        public string SchoolYear { get; set; }
        public string DigitalWellness { get; set; }
        public int Balance { get; set; }
        public int CreditWon { get; set; }
        public int CreditSpentFun { get; set; }
        public string LoveMessage { get; set; }
        public string ParentPin { get; set; }
        /// <summary>
        /// "AutoPilot", "Revision" or "Holiday".
        /// </summary>
        public string ModeAppLabel { get; set; }
        /// <summary>
        /// Amount of the last free credit the parent offered, as text; empty when none.
        /// </summary>
        public string LastFreeCredit { get; set; }
        public int LastFreeCreditId { get; set; }
    }
}
