/// <summary>
/// The screen the settings panel was opened from.
/// </summary>
public enum SettingMode
{
    startScene,
    playScene
}
