/*
 * Passes recording and sharing calls straight to the Recorder singleton, so a share uses the last
 * recording kept by a start and stop pair.
 */
namespace PelbeLor
{
	public class RecordManager : Library.Unity.TMonoSingleton<RecordManager>
	{
	#region Public API
		public override void Initialize()
		{
		}

		public void StartRecord()
		{
			Recorder.instance.StartRecording();
		}

		public void FinishRecord()
		{
			Recorder.instance.StopRecording();
		}

		/// <summary>
		/// Logs and returns without sharing while no recording has been kept.
		/// </summary>
		public void ShowView(string title, int stage)
		{
			Recorder.instance.Share(title, stage);
		}

		public void ShowWatchView()
		{
			Recorder.instance.ShowShared();
		}
	#endregion
	}
}
