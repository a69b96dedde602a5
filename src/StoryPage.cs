/*
 * One page of a story sequence. Once enabled, the next OK action or touch reports it finished to
 * its parent node and stops it reacting. SetParent must be called before the page becomes
 * interactable. As a leaf node, its child-related methods do nothing.
 */
using TORVAVIO;
using UnityEngine;
using UnityEngine.Assertions;

public class StoryPage : MonoBehaviour, INode, IInteractable
{
    private INode _parent;

    public bool Interactable { get; set; }

    public void Update()
    {
        if (Interactable)
        {
            IInputManager<InputAction> input = Game.Get().inputs;

            if (input.GetActionStart(InputAction.UI_OK) || input.GetTouchDown())
            {
                _parent.ChildFinished(this);
                // Cleared so the same press isn't reported again on later frames.
                Interactable = false;
            }
        }
    }

    public void SetParent(INode parent)
    {
        _parent = parent;
    }

    public void Enable()
    {
        gameObject.SetActive(true);
        Interactable = true;
    }

    public void Disable()
    {
        gameObject.SetActive(false);
        Interactable = false;
    }

    public void EnablePreviousChild() { }

    public void ChildFinished(INode child) { }

    public void AddChild(INode child) { }

    public void Focus(bool hasFocus) { }
}
