/*
 * Holds a child's profile for display, with read-only properties that turn the activation flag and
 * two pending counts into labels, colors, image names and booleans.
 */
namespace DalroTia.Models
{
    public class LocalChildParent
    {
        public string FullName { get; set; }
        public string Photo { get; set; }
        public string Gender { get; set; }
        public long Age { get; set; }
        public string Description { get; set; }
        public string ActivationCode { get; set; }
        public bool IsActivated { get; set; }
        public string ActivatedImage { get { return IsActivated ? "Paired" : "Not paired"; } }

        /// <summary>
        /// Green hex when paired, red hex otherwise.
        /// </summary>
        public string ColorTextPearing { get { return IsActivated ? "#008000" : "#FF0000"; } }
        public bool IsNotActivated => !IsActivated;
        /// <summary>
        /// Paired children get "Hurt.png", unpaired ones "Link.png".
        /// </summary>
        public string ConnectImage { get { return IsActivated ? "Hurt.png": "Link.png"; } }
        public int Solde { get; set; }

        public long ModeApp { get; set; }
        public string ModeAppLabel { get; set; }

        public int Parent { get; set; }

        public long SchoolYear { get; set; }
        public long ChNtVdCount { get; set; }

        public long GtNtSnCount { get; set; }
        /// <summary>
        /// True only for a positive count, so zero or negative counts mean nothing waits for
        /// validation.
        /// </summary>
        public bool ChallengetoValidate { get {  return ChNtVdCount > 0; } }
        public bool GifttoValidate { get { return GtNtSnCount > 0; } }

        public Badge Badge { get; set; }
        public int Id { get; set; }
    }
}
