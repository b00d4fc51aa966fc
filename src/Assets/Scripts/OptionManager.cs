/*
 * Keeps the sound setting in PlayerPrefs as 1 or 0, on when unset, and applies it as
 * AudioListener.volume. It is applied both when the singleton is made and on every toggle.
 */
using UnityEngine;

namespace PelbeLor
{
	public class OptionManager : Library.Unity.TMonoSingleton<OptionManager>
	{
	#region Constant
		private const string m_kSoundEnableKey = "SoundEnable";
	#endregion

	#region Property
		public bool SoundEnable
		{
			get
			{
				return 1 == PlayerPrefs.GetInt(m_kSoundEnableKey, 1);
			}
		}
	#endregion

	#region Public API
		public override void Initialize()
		{
			applySound();
		}

		public void ToggleSound()
		{
			PlayerPrefs.SetInt(m_kSoundEnableKey, SoundEnable ? 0 : 1);
			applySound();
		}

		private void applySound()
		{
			AudioListener.volume = SoundEnable ? 1.0f : 0.0f;
		}
	#endregion
	}
}
