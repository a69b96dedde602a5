namespace TORVAVIO
{
    /// <summary>
    /// A transition that shows and hides nothing, so it is finished at once.
    /// </summary>
    public class TransitionNone : ITransition
    {
        public void Show()
        {
        }

        public bool FinishedShow()
        {
            return true;
        }

        public void Hide()
        {
        }

        public bool FinishedHide()
        {
            return true;
        }
    }
}
