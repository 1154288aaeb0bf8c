namespace TELTATRA.Notifier.Mobile.Runtime.HubCommon.Dto
{
    /// <summary>
    /// The HTTP verbs of cloud calls.
    /// </summary>
    public enum HttpVerbType
    {
        Get,
        Post,
        Put,
        Delete
    }
}
