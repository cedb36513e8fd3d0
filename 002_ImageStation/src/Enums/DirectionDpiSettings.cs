namespace ImageStation.Enums
{
	/// <summary>
	/// How the resolution of a scan is chosen.
	/// </summary>
	public enum DirectionDpiSettings
	{
		[LocalizedDescription("DirectionDpiSettingsAuto")]
		Auto
	}
}
