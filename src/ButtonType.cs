/// <summary>
/// The setting switches; Scenes.Settings builds one button per value.
/// </summary>
public enum ButtonType {
	Music,
	Sound,
	Push
}
