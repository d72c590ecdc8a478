/*
 * A row of life indicators. Only the first MaxLives children are shown, and on spawn, respawn or
 * lives-changed messages each indicator is filled if its position falls within the current lives
 * count.
 */
using Game.Settings;

namespace Game.GUI
{
	public class HUDLivesControl : HUDControl
	{
		private HUDLifeItem[] m_Lives;

		protected override void OnInitialize()
		{
			base.OnInitialize();
			Messages.Subscribe(MessageID.Player.Spawned, this, OnRefreshLives);
			Messages.Subscribe(MessageID.Player.Respawned, this, OnRefreshLives);
			Messages.Subscribe(MessageID.Player.LivesChanged, this, OnRefreshLives);
			m_Lives = GetComponentsInChildren<HUDLifeItem>(true);
			int maxLives = SettingsManager.Instance.GameSettings.MaxLives;
			for (int i = 0; i < m_Lives.Length; i++)
			{
				m_Lives[i].gameObject.SetActive(i < maxLives);
			}
		}

		protected override void OnDeinitialize()
		{
			base.OnDeinitialize();
			Messages.Unsubscribe(MessageID.Player.Spawned, this, OnRefreshLives);
			Messages.Unsubscribe(MessageID.Player.Respawned, this, OnRefreshLives);
			Messages.Unsubscribe(MessageID.Player.LivesChanged, this, OnRefreshLives);
		}

		private void OnRefreshLives(object sender, object data)
		{
			int lives = Frontend.GameplayDirector.Lives;
			for (int i = 0; i < m_Lives.Length; i++)
			{
				// Index i is filled when i+1 <= lives. For example, 2 lives fill indicators 0 and
				// 1 and empty the rest.
				m_Lives[i].IsFilled = i + 1 <= lives;
			}
		}
	}
}
