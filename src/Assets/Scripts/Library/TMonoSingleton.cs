using UnityEngine;

namespace PelbeLor.Library.Unity
{
	// One manager of type T, made on first use: a GameObject named after T that holds it and lasts across scenes.
	public abstract class TMonoSingleton<T> : MonoBehaviour where T : TMonoSingleton<T>
	{
	#region Variable
		private static T m_instance = null;
	#endregion

	#region Property
		public static T Instance
		{
			get
			{
				Create();

				return m_instance;
			}
		}
	#endregion

	#region Public API
		public static void Create()
		{
			if (null == m_instance)
			{
				m_instance = new GameObject(typeof(T).Name).AddComponent<T>();
				DontDestroyOnLoad(m_instance.gameObject);
				m_instance.Initialize();
			}
		}

		public abstract void Initialize();
	#endregion
	}
}
