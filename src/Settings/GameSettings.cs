/*
 * The single game-wide configuration asset, together with the serializable groups it is built
 * from. It is loaded once by SettingsManager from "Settings/GameSettings". Difficulties, messages
 * and localizations are arrays. The lookup methods scan these arrays in order and return the first
 * match, or null when nothing matches. The look sensitivity lookup instead falls back to mouse
 * settings.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Game.Attributes;

namespace Game.Settings
{
	[Serializable]
	public class DifficultySettings
	{
		public EDifficulty Type;

		public int LabelID;
		public int DescriptionID;

		public float AISpeedBonus;
		/// <summary>
		/// Defaults to 0.7.
		/// </summary>
		public float MinWishesToFulfill = 0.7f;

		public int NumberOfRobots;
		
		public Sprite Icon;
	}
	
	[Serializable]
	public class TextsSettings
	{
		public int StartTextID;
		public int RespawnTextID;
		public int EnemyKnockedDownTextID;
	}
	
	[Serializable]
	public class MessageSettings
	{
		public string Text;
		public int TextID;
		public float DisplayTime;
		public float Delay;
	}

	[Serializable] public class InteractiveObjectSettings
	{
		public float ScanDistance = 3.0f;
		public float InteractiveDistance = 2.0f;
		public float EffectRange = 10.0f;
	}
	
	[Serializable] public class SensitivitySettings
	{
		/// <summary>
		/// Sensitivity runs from 1 to 50 by default and starts at 15.
		/// </summary>
		public FloatRange Range = new FloatRange(1.0f, 50.0f);
		public float Default = 15.0f;
	}

	[Serializable] public class PlayerSettings
	{
		[Header("Look")]
		public SensitivitySettings LookMouse;
		public SensitivitySettings LookTouch;

		[Header("Movement")]
		public float WalkSpeed = 4.0f;
		public float CrouchSpeed = 2.0f;

		[Header("Enemy reactions")]
		public float ParalyseRange = 2.0f;
	}

	[Serializable] public class RateUsSettings
	{
		public int DisplayAfter = 6;
		public int PostponeBy = 9;
	}
	
	[Serializable] public class StartTimeSettings
	{
		public int Minutes;
		public int Seconds;
		
		public int Day = 24;
		public int Month = 12;
		public int Hours = 6;
	}
	
	[Serializable] public class PickupSettings
	{
		public float EffectRange = 15.0f;
	}
	
	[Serializable] public class SecuritSettings
	{
		public float AlarmDuration = 10.0f;
		public float DeactivationDuration = 120.0f;
	}
	
	[Serializable] public class IAPSettings
	{
		[SettingsID(typeof(IAPItemSettings))]
		public string ExtraLife;
	}


	[Serializable] public class CoinsSettings
	{
		[SettingsID(typeof(InventoryItemSettings))]
		public string CoinID;
		/// <summary>
		/// Defaults to 3.
		/// </summary>
		public int MaxConinsToSpawn = 3;
	}

	[Serializable]
	public class LocalizationSettings
	{
		public string LanguageID;
		public Font Font;
	}


	public class GameSettings : ScriptableObject
	{
		[Header("IAP")]
		public IAPSettings InAppPurchases;

		[Header("Start Time")]
		public StartTimeSettings StartTime;

		[Header("Dificulty")]
		public DifficultySettings[] Dificulties;
	
		[Header("Texts")]
		public TextsSettings Texts;

		[Header("Messages")]
		public MessageSettings[] Messages;
	
		[Header("InteractiveObjects")]
		public InteractiveObjectSettings InteractiveObjects;
		
		[Header("Player")]
		public PlayerSettings Player;

		[Header("Pickups")]
		public PickupSettings Pickups;

		[Header("RateUs")]
		public RateUsSettings RateUs;

		[Header("Security")]
		public SecuritSettings Security;

		[Header("Coins")]
		public CoinsSettings Coins;

		[Header("Localization")]
		public LocalizationSettings[] Localizations;

		[Header("Base Logic")]

		public int BasicStartLives = 3;
		public int PremiumStartLives = 4;
		public int MaxLives = 4;
		
		/// <summary>
		/// With two entries of the same type, the earlier one is returned.
		/// </summary>
		public DifficultySettings GetDifficultySettings(EDifficulty type)
		{
			foreach(var item in Dificulties)
			{
				if (item.Type == type)
					return item;
			}
			return null;
		}

		/// <summary>
		/// Control types other than KeyboardMouse and Touch fall back to the mouse settings.
		/// </summary>
		public SensitivitySettings GetLookSensitivity(EControlType controlType)
		{
			switch(controlType)
			{
				case EControlType.KeyboardMouse: return Player.LookMouse;
				case EControlType.Touch: return Player.LookTouch;
			}
			return Player.LookMouse;
		}

		public LocalizationSettings GetLocalization(string languageID)
		{
			for (int i = 0, count = Localizations.SafeLength(); i < count; i++)
			{
				var item = Localizations[i];
				if (item.LanguageID == languageID)
					return item;
			}
			return null;
		}
	}
}
