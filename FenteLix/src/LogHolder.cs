using log4net;

internal sealed class LogHolder
{
	/// <summary>
	/// One logger for the type, created once when the class loads.
	/// </summary>
	protected static readonly ILog Logger = LogManager.GetLogger(typeof(LogHolder));
}
