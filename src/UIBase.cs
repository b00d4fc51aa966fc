/*
 * Base for UI panels: by default a panel is active when its GameObject is, and a back press closes
 * it.
 */
using UnityEngine;

public abstract class UIBase : MonoBehaviour, IUI {
	protected bool m_isInitialized = false;

	abstract public void Initialize();

	abstract public void Close();

	/// <summary>
	/// Initialize must set m_isInitialized, or it reruns on every call.
	/// </summary>
	protected void checkInitialize() {
		if (false == m_isInitialized) {
			Initialize();
		}
	}

	public virtual int GetDepth() {
		return 1;
	}

	public virtual bool IsActive() {
		return gameObject.activeSelf;
	}

	public virtual bool OnBackPressed() {
		if (IsActive()) {
			Close();
			return true;
		}

		return false;
	}
}
