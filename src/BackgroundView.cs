/*
 * A view exposing a SpriteRenderer that is marked to be filled from the scene.
 */
using I2.Loc;

public class BackgroundView : View
{
    [TORVAVIO.FromScene]
    public UnityEngine.SpriteRenderer spriteRenderer;
}
