namespace ProtectionStudio.MessageEditor
{
    /// <summary>
    /// Description of Languages.
    /// </summary>
    public class Languages
    {
    	/// <summary>
    	/// Has no members, and the constructor does no work.
    	/// </summary>
    	public Languages()
    	{
    	}
    }
}
