using SQLite;

namespace DalroTia.Models
{
    /// <summary>
    /// A child as its parent's home lists it. ChNtVdCount counts challenges waiting for validation,
    /// GtNtSnCount gifts taken but not seen yet. IsBusy marks the placeholder cards shown while
    /// loading.
    /// </summary>
    public class ChildParent
    {
        [PrimaryKey]
        public int Id { get; set; }
        public string FullName { get; set; }
        public string Photo { get; set; }
        public string Gender { get; set; }
        public int Age { get; set; }
        public int SchoolYear { get; set; }
        public string ActivationCode { get; set; }
        public bool IsActivated { get; set; }
        public string ActivatedImage { get; set; }
        public string ConnectImage { get; set; }
        public string LastConnexion { get; set; }
        public string ModeAppName { get; set; }
        public int ChNtVdCount { get; set; }
        public int GtNtSnCount { get; set; }
        public bool IsBusy { get; set; }
        public bool ChallengetoValidate => ChNtVdCount > 0;
        public bool GifttoValidate => GtNtSnCount > 0;
    }
}
