/// <summary>
/// Names the effect kinds: coin gain and loss, three hit strengths, and a boss special.
/// </summary>
public enum FxID
{
	Coin,
	CoinLoss,
	HitMiss,
	HitNormal,
	HitCritical,
	BossSpecial
}
