using Newtonsoft.Json;
using System.Collections.Generic;

namespace DalroTia.Models
{
    /// <summary>
    /// A child's education and career profile, mapped field by field from camelCase JSON names;
    /// values stay as free text strings.
    /// </summary>
    public class MainPlanet
    {
        [JsonProperty("firstName")]
        public string FirstName { get; set; }

        [JsonProperty("lastName")]
        public string LastName { get; set; }

        [JsonProperty("studiedLevel")]
        public string StudiedLevel { get; set; }

        [JsonProperty("schoolName")]
        public string SchoolName { get; set; }

        [JsonProperty("schoolFeedback")]
        public string SchoolFeedback { get; set; }

        [JsonProperty("partTime")]
        public string PartTime { get; set; }

        [JsonProperty("favoriteSchoolCourse")]
        public string FavoriteSchoolCourse { get; set; }

        [JsonProperty("otherTraining")]
        public string OtherTraining { get; set; }

        [JsonProperty("recentTrainer")]
        public string RecentTrainer { get; set; }

        [JsonProperty("favoriteTrainingCourse")]
        public string FavoriteTrainingCourse { get; set; }

        [JsonProperty("dreamCareer")]
        public string DreamCareer { get; set; }

        [JsonProperty("favoriteMentor")]
        public string FavoriteMentor { get; set; }

        [JsonProperty("strength")]
        public string Strength { get; set; }

        [JsonProperty("weakness")]
        public string Weakness { get; set; }

        [JsonProperty("status")]
        public string Status { get; set; }

        [JsonProperty("comment")]
        public string Comment { get; set; }

        /// <summary>
        /// Deserialized from the "updated" JSON field; defaults to false when the field is absent.
        /// </summary>
        [JsonProperty("updated")]
        public bool Updated { get; set; }

        [JsonProperty("id")]
        public int Id { get; set; }
        /// <summary>
        /// Read from JSON as its own field rather than built from FirstName and LastName.
        /// </summary>
        [JsonProperty("fullName")]
        public string FullName { get; set; }
    }

    /// <summary>
    /// Groups one child's profile with a list of profiles; either may be null if not assigned.
    /// </summary>
    public class ChildMainPlanetModel
    {
        public MainPlanet ChildMainPlanet { get; set; }
        public List<MainPlanet> MainPlanets { get; set; }
    }
}
