// Stand-ins for the device's services that PurchaseManager and RecordManager use.
using System;
using System.Collections.Generic;
using UnityEngine;

// The app store's billing service: nothing is bought here, and every purchase is answered unpaid.
public class Store : SA_Singleton<Store>
{
	readonly HashSet<string> m_bought = new HashSet<string>();

	public void Connect(string[] productIds, Action onConnected)
	{
		Debug.Log("Store: connected for " + string.Join(", ", productIds));
		onConnected();
	}

	public bool IsPurchased(string productId) { return m_bought.Contains(productId); }

	public void Purchase(string productId, Action<bool> onResult)
	{
		Debug.Log("Store: " + productId + (IsPurchased(productId) ? " is owned" : " answered unpaid"));
		onResult(IsPurchased(productId));
	}

	// For a test's own call only.
	public void MarkBought(string productId) { m_bought.Add(productId); }
}

// The screen recorder and its sharing service: a recording is a note of when it was made, not a video.
public class Recorder : SA_Singleton<Recorder>
{
	bool m_isRecording;
	public readonly List<string> recordings = new List<string>();
	public readonly List<string> shared = new List<string>();

	public void StartRecording()
	{
		m_isRecording = true;
		Debug.Log("Recorder: recording");
	}

	public void StopRecording()
	{
		if (false == m_isRecording)
			return;
		m_isRecording = false;
		recordings.Add("recording " + (recordings.Count + 1));
		Debug.Log("Recorder: " + recordings[recordings.Count - 1] + " kept");
	}

	public void Share(string title, int stage)
	{
		if (0 == recordings.Count)
		{
			Debug.Log("Recorder: nothing to share");
			return;
		}
		shared.Add(title + " (stage " + stage + ", " + recordings[recordings.Count - 1] + ")");
		Debug.Log("Recorder: shared " + shared[shared.Count - 1]);
	}

	public void ShowShared() { Debug.Log("Recorder: shared: " + string.Join(", ", shared)); }
}
