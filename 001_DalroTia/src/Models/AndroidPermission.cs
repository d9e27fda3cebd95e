namespace DalroTia.Models
{
    /// <summary>
    /// One permission step for a phone brand; IdPermission 0 is running in background, 2 accessibility,
    /// 4 usage data. Photo is the picture of the step and orders the steps.
    /// </summary>
    public class AndroidPermission
    {
        public int IdPermission { get; set; }
        public string Photo { get; set; }
    }
}
