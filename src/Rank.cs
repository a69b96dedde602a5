/// <summary>
/// Orders rank grades from None through C, B, A and S to X.
/// </summary>
public enum Rank
{
	None,
	C,
	B,
	A,
	S,
	X
}
