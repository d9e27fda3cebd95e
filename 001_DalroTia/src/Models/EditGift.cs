using System;

namespace DalroTia.Models
{
    /// <summary>
    /// Changed values of a gift the child has not taken yet.
    /// </summary>
    public class EditGift
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public int Cost { get; set; }
        public string Photo { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
    }
}
