namespace DalroTia
{
    /// <summary>
    /// Message names sent to the challenge tab host with the count of each tab.
    /// </summary>
    public enum PMsgType
    {
        PMainChallengeViewModel_ToValidate,
        PMainChallengeViewModel_ToDo
    }
}
