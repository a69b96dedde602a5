using System.Collections.Generic;
using UnityEngine.UI;

public static class MenuNavigation
{
    /// <summary>
    /// Links the interactable buttons, in list order, with explicit up/down navigation that wraps
    /// from the last to the first and back. Call it again when interactability changes.
    /// </summary>
    public static void LoopVertical(List<Button> buttons)
    {
        var interactables = new List<Button>();
        foreach (Button button in buttons)
        {
            if (button.interactable)
            {
                interactables.Add(button);
            }
        }

        int count = interactables.Count;
        for (int i = 0; i < count; ++i)
        {
            Navigation navigation = new Navigation();
            navigation.mode = Navigation.Mode.Explicit;
            navigation.selectOnUp = interactables[(i + count - 1) % count];
            navigation.selectOnDown = interactables[(i + 1) % count];
            interactables[i].navigation = navigation;
        }
    }
}
