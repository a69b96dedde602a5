/// <summary>
/// Names dummy marker kinds; Spawn is its only value.
/// </summary>
public enum DummyID
{
	Spawn
}
