/*
 * UI Text whose text comes from a localization ID when one is set and otherwise from the raw text,
 * with literal backslash-n sequences turned into line breaks. The result is cached in
 * m_DisplayText; clearing it and calling SetAllDirty makes the next read rebuild it and the
 * graphic redraw.
 */
using System;
using UnityEngine;

using Game.Localization;
using Game.Settings;

public class LocalizedText: UnityEngine.UI.Text
{
	[SerializeField]
	private int m_TextID;

	private string m_DisplayText;

	// Properties

	public override string text
	{
		get { return this.GetDisplayText(); }
		set { this.SetText(value); }
	}

	/// <summary>
	/// Sets the shown string directly, leaving the raw text and ID untouched.
	/// </summary>
	public string Text
	{
		get { return m_DisplayText; }
		set { this.SetText_Internal(value); }
	}

	public int TextID
	{
		get { return m_TextID; }
		set { this.SetTextID_Internal(value); }
	}

	private string GetDisplayText()
	{
		if (m_DisplayText != null)
		{
			return m_DisplayText;
		}

		m_DisplayText = m_TextID != 0 ? LocalizationManager.GetText(m_TextID) : m_Text ?? string.Empty;
		m_DisplayText = FixText(m_DisplayText);

		return m_DisplayText;
	}

	// Methods

	private void SetText(string text)
	{
		// An ID of zero means none, so the early return applies only when raw text is in use and
		// unchanged.
		if (m_TextID == 0 && m_Text == text)
		{
			return;
		}

		m_Text = text ?? string.Empty;
		m_TextID = 0;

		this.SetTextDirty();
	}

	private void SetTextDirty()
	{
		m_DisplayText = null;
		this.SetAllDirty();
	}

	private void SetText_Internal(string value)
	{
		m_DisplayText = FixText(value);
		this.SetAllDirty();
	}

	private void SetTextID_Internal(int id)
	{
		m_TextID = id;
		m_DisplayText = id == 0 ? string.Empty : FixText(LocalizationManager.GetText(id));
		this.SetAllDirty();
	}

	// Statics

	private static string FixText(string value)
	{
		if (value.IsNullOrEmpty())
		{
			return value;
		}

		return value.Replace("\\n", "\n");
	}
}
