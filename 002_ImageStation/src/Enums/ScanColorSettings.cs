namespace ImageStation.Enums
{
	/// <summary>
	/// Colour mode of a scan.
	/// </summary>
	public enum ScanColorSettings
	{
		[LocalizedDescription("ScanColorSettingsColor")]
		Color
	}
}
