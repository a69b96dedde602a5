/// <summary>
/// Names the window display modes; Fullscreen is the zero value.
/// </summary>
public enum WindowMode
{
	Fullscreen,
	Windowed
}
