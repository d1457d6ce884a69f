namespace ProtectionStudio.MessageEditor
{
    /// <summary>
    /// Description of Messages.
    /// </summary>
    public class Messages
    {
    	/// <summary>
    	/// Has no members, and the constructor does no work.
    	/// </summary>
    	public Messages()
    	{
    	}
    }
}
