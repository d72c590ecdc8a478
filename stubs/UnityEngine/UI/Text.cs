// Stand-in for Unity's UnityEngine.UI.Text (the engine is absent here): keeps its text (protected m_Text, as LocalizedText reads it) and font.
namespace UnityEngine.UI
{
	public class Text : Graphic
	{
		[SerializeField] protected string m_Text = string.Empty;
		[SerializeField] private Font m_Font;

		public virtual string text
		{
			get { return m_Text; }
			set { m_Text = value ?? string.Empty; }
		}

		public Font font
		{
			get { return m_Font; }
			set { m_Font = value; }
		}
	}
}
