/// <summary>
/// Sound IDs by name (clGameDefs.cSOUND_*).
/// </summary>
public enum clSoundFX {
	UIBack02 = clGameDefs.cSOUND_CLICK_TAP,
	Alarm = clGameDefs.cSOUND_WARNING_ALARM
}
