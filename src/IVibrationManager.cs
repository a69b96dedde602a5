/// <summary>
/// Vibration service that loads, plays a VibrationType, and advances by delta time on each update.
/// </summary>
public interface IVibrationManager
{
    void Load();
    void Play(VibrationType vt);
    void Update(float dt);
}
