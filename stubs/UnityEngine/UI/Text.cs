// Stand-in for Unity UI (UnityEngine.UI), not the product: Text holds its string and reports changes to the host.
namespace UnityEngine.UI
{
    public class Text : MaskableGraphic
    {
        [SerializeField] protected string m_Text = string.Empty;

        /// <summary>
        /// Null is stored as an empty string. A change is reported through Host.textChanged.
        /// </summary>
        public virtual string text
        {
            get { return m_Text; }
            set
            {
                var newText = value ?? string.Empty;
                if (m_Text == newText)
                    return;
                m_Text = newText;
                Host.textChanged?.Invoke(this, m_Text);
            }
        }
    }
}
