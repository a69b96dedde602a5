/// <summary>
/// Names the vibration patterns for thunder, fire, ice and critical hits.
/// </summary>
public enum VibrationType
{
	Thunder,
	Fire,
	Ice,
	Critical
}
