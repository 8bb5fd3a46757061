/*
 * Exposes sound volumes and the unit setting as properties over SecurePrefs; every write goes
 * through a SetOption overload, which saves at once and then raises SettingsChanged.
 */
using System;

namespace Horizon
{
	public static class Options
	{
		public static event Action SettingsChanged;

		public static int defaultUnit = 0;

		public static float SFX {
			get {
				return GetOption("sfx", 1f);
			}
			set {
				SetOption("sfx", value);
			}
		}

		public static float Music {
			get {
				return GetOption("music", 1f);
			}
			set {
				SetOption("music", value);
			}
		}

		public static bool UseImperial {
			get {
				// Units are stored as an int in which 1 means imperial; with nothing stored,
				// defaultUnit decides, so setting defaultUnit to 1 makes this true.
				return GetOption("units", defaultUnit) == 1;
			}
			set {
				SetOption("units", value ? 1 : 0);
			}
		}

		public static int GetOption(string name, int def)
		{
			return SecurePrefs.GetInt(name, def);
		}

		public static void SetOption(string name, int value)
		{
			SecurePrefs.SetInt(name, value);
			SecurePrefs.Save();
			if (SettingsChanged != null)
				SettingsChanged();
		}

		public static float GetOption(string name, float def)
		{
			return SecurePrefs.GetFloat(name, def);
		}

		public static void SetOption(string name, float value)
		{
			SecurePrefs.SetFloat(name, value);
			SecurePrefs.Save();
			if (SettingsChanged != null)
				SettingsChanged();
		}
	}
}
