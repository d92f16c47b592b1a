// Stand-in for UnityEngine.UI.Text (Unity UI is not available here): a label that keeps its string;
// the player loop's `show` command prints it.
namespace UnityEngine.UI
{
    public class Text : MaskableGraphic
    {
        [SerializeField] private string m_Text = "";

        public virtual string text
        {
            get { return m_Text; }
            set { m_Text = value ?? ""; }
        }
    }
}
