using Newtonsoft.Json;
using System.Collections.Generic;

namespace DalroTia.Models
{
    /// <summary>
    /// A main planet of the child's galaxy (name, picture, level, cost, place in the order, and
    /// IsLocked once the child has reached it), mapped field by field from camelCase JSON names.
    /// The profile fields below are free text strings.
    /// </summary>
    public class MainPlanet
    {
        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("photo")]
        public string Photo { get; set; }

        [JsonProperty("levelName")]
        public string LevelName { get; set; }

        /// <summary>
        /// Progress in the current level, 0 to 1.
        /// </summary>
        [JsonProperty("percentageLevel")]
        public double PercentageLevel { get; set; }

        [JsonProperty("isLocked")]
        public bool IsLocked { get; set; }

        [JsonProperty("order")]
        public int Order { get; set; }

        [JsonProperty("cost")]
        public int Cost { get; set; }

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
    /// Groups one child's main planet with a list of planets; either may be null if not assigned.
    /// </summary>
    public class ChildMainPlanetModel
    {
        public MainPlanet ChildMainPlanet { get; set; }
        public List<MainPlanet> MainPlanets { get; set; }
    }
}
