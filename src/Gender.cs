/// <summary>
/// Names a gender value, with None as the zero value.
/// </summary>
public enum Gender
{
    None,
    Man,
    Woman
}
