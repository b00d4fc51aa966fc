/*
 * Maps each of five SoundFxType values to an AudioSource found under the Fx children of the "Sound
 * Root" object, then plays them on request.
 */
using UnityEngine;
using System.Collections.Generic;

using PelbeLor.Library.Unity;

public class SoundManager : TMonoSingleton<SoundManager> {
	Dictionary<SoundFxType, AudioSource> m_fxMap;

	/// <summary>
	/// Must run before PlayFx, which reads m_fxMap without a null check; a missing child path makes
	/// GetComponent fail here.
	/// </summary>
	public override void Initialize() {
		Transform t = GameObject.Find("Sound Root").transform;
		m_fxMap = new Dictionary<SoundFxType, AudioSource>();
		m_fxMap.Add(SoundFxType.kFx1, t.FindChild("Fx/Fx1").GetComponent<AudioSource>());
		m_fxMap.Add(SoundFxType.kFx2, t.FindChild("Fx/Fx2").GetComponent<AudioSource>());
		m_fxMap.Add(SoundFxType.kFx3, t.FindChild("Fx/Fx3").GetComponent<AudioSource>());
		m_fxMap.Add(SoundFxType.kFx4, t.FindChild("Fx/Fx4").GetComponent<AudioSource>());
		m_fxMap.Add(SoundFxType.kFx5, t.FindChild("Fx/Fx5").GetComponent<AudioSource>());
	}

	public void PlayFx(SoundFxType fxType) {
		// Types not registered in Initialize are ignored silently.
		if (false == m_fxMap.ContainsKey(fxType))
			return;

		m_fxMap[fxType].Play();
	}
}
