/// <summary>
/// The vibration manager for a machine with no rumble device: it plays nothing.
/// </summary>
public class VibrationManager_Dummy : IVibrationManager
{
    public void Load()
    {
    }

    public void Play(VibrationType vt)
    {
    }

    public void Update(float dt)
    {
    }
}
