/*
 * Transition that is shown and hidden in two steps, each paired with a check for whether it has
 * finished.
 */
namespace TORVAVIO
{
    public interface ITransition
    {
        void Show();
        bool FinishedShow();

        void Hide();
        bool FinishedHide();
    }
}
