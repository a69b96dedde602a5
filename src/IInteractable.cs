/// <summary>
/// Exposes a readable and writable flag for whether something accepts interaction.
/// </summary>
public interface IInteractable
{
    bool Interactable { get; set; }
}
