namespace VALNEVIK.Huxley.UI.API.Base
{
    /// <summary>
    /// What a screen asks its host to do in a notification.
    /// </summary>
    public enum UIActionTaken
    {
        Refresh
    }
}
