// Stand-in for the Everyplay video-recording SDK: recording is not supported and never gets ready.
public static class Everyplay
{
	public delegate void ReadyForRecordingDelegate(bool enabled);
	public static event ReadyForRecordingDelegate ReadyForRecording;
	public static bool IsSupported() { return false; }
	public static bool IsRecordingSupported() { return false; }
}
