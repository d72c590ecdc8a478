/*
 * Base for every settings entry. It stores a local ID, localized name and description IDs, and
 * sprites. Subclasses supply a Category.
 */
using UnityEngine;
using Game.Attributes;

namespace Game.Settings
{
	[System.Serializable]
	public abstract class Settings : ScriptableObject, ISettings
	{
		public string m_ID;

		[Space][Header("Settings"), LocalizeID]
		public int m_NameID;
		[LocalizeID]
		public int m_DescriptionID;
		
		public Sprite m_Icon;
		public Sprite m_Image;

		public abstract string Category { get; }

		/// <summary>
		/// Builds the lookup key: category "Ability" with m_ID "Dash" gives "Ability.Dash".
		/// GetCategoryFromID splits at the first dot, so the category must contain no dot.
		/// </summary>
		public virtual string ID { get { return string.Format("{0}.{1}", Category, m_ID); } }
		public virtual int NameID { get { return m_NameID; } }
		public virtual int DescriptionID { get { return m_DescriptionID; } }
		public virtual Sprite Icon { get { return m_Icon; } }
		public virtual Sprite Image { get { return m_Image; } }
	}
}
