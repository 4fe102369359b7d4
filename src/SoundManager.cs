/*
 * Plays background music, sound effects and voices from clip arrays set on the component. Awake
 * keeps one tagged instance across scene loads and adds one looping BGM source plus 16 sources
 * each for effects and voices. Every frame, Update copies mute and volume settings from volume to
 * all sources and loops the music between set points. PlaySE and PlayVoice use the first idle
 * source.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
	protected static SoundManager instance;
	
	// 再生のためのゲームオブジェクト
	private AudioSource BGMsource;
	
	// オーディオクリップの配列
	public AudioClip[] BGM;
	public AudioClip[] SE_clip;
	public AudioClip[] Voice;
	
	//ループ時間
	private float start_time = 0.0f;
	/// <summary>
	/// Loop points in seconds; with both at 0 the whole clip loops normally.
	/// </summary>
	private float end_time = 0.0f;
	
	//ミュート
	public SoundVolume volume = new SoundVolume();
	
	//各音量用複数オーディオ
	private AudioSource[] SEsources = new AudioSource[16];
	private AudioSource[] VoiceSources = new AudioSource[16];
	
	public static SoundManager Instance {
		get {
			if (instance == null) {
				instance = (SoundManager)FindObjectOfType(typeof(SoundManager));	

				if (instance == null) {
					Debug.LogError("SoundManager Instance Error");
				}
			}
			
			return instance;
		}
	}
	
	// Awake: スクリプトインスタンスがロードされた時に呼ばれる
	void Awake() {
		GameObject[] obj = GameObject.FindGameObjectsWithTag ("SoundManager");
		
		// More than one tagged object means another copy already survives. Destroy takes effect
		// after this frame, so the rest of Awake still runs on this copy.
		if (obj.Length > 1) {
			Destroy (this.gameObject);
		} else {
			DontDestroyOnLoad (this.gameObject);
		}
		
		// 音声ファイルを再生するためのゲームオブジェクトを作成
		BGMsource = gameObject.AddComponent<AudioSource>();
		BGMsource.loop = true;
		
		for(int i=0 ; i<SEsources.Length ; i++) {
			SEsources[i] = gameObject.AddComponent<AudioSource>();
		}
		for(int i=0 ; i<VoiceSources.Length ; i++) {
			VoiceSources[i] = gameObject.AddComponent<AudioSource>();
		}

		// 保存されたBGM・SE設定を反映（初回起動時はMenuManagerがオンで保存する）
		if (obj.Length <= 1 && SaveManager.LoadStartGame() != 0) {
			SaveManager.SaveBgm(SaveManager.LoadBgm());
			SaveManager.SaveSe(SaveManager.LoadSe());
		}
	}
	 
	void Update()
	{
		// Settings are copied every frame, so a change to volume takes effect without any other
		// call.
		BGMsource.mute = volume.Mute;
		foreach(AudioSource SEsource in SEsources)
		{
			SEsource.mute = volume.Mute;
		}
		foreach(AudioSource VoiceSource in VoiceSources)
		{
			VoiceSource.mute = volume.Mute;
		}
		
		BGMsource.volume = volume.BGM;
		foreach(AudioSource SEsource in SEsources)
		{
			SEsource.volume = volume.SE;
		}
		foreach(AudioSource VoiceSource in VoiceSources)
		{
			VoiceSource.volume = volume.Voice;
		}
		// Once the BGM passes end_time, it jumps back to start_time.
		if(start_time != 0f && end_time != 0f && BGMsource.time > end_time)
		{
			BGMsource.time = start_time;
		
		}
	}
	
	public void PlayBGM(int index)
	{
		//OutOfRange
		if(index < 0 || index >= BGM.Length)
		{
			return;
		}
		
		//ファンファーレ中流すＢＧＭ
		if(SaveManager.LoadHonobono () == 1){
			// The range check runs before this, so the override applies only to a valid index.
			index = 0;
		}
		
		// Asking for the clip already loaded keeps it playing from its current position instead of
		// restarting it.
		if(BGMsource.clip == BGM[index]){
			return;
		}
		
		// AudioSourceのloopを参照に入れているので再生前に設定すれば、それが適応される
		BGMsource.Stop();
		BGMsource.clip = BGM[index];
		BGMsource.Play();
		
		start_time = 0.0f;
		end_time = 0.0f;
		
		// Only BGM 0 has loop points, from 6.25 to 32 seconds.
		if(index == 0)
		{
			//自機,王玉
			start_time = 6.25f;
			end_time = 32f;
		}
		
	}
	
	
	public void StopBGM()
	{
		// clipを破棄
		BGMsource.Stop();
		BGMsource.clip = null;
	}
	
	public void PlaySE(int index)
	{
		if(index < 0 || index >= SE_clip.Length)
		{
			return;
		}
		
		foreach(AudioSource SEsource in SEsources)
		{
			// If all 16 sources are busy, the effect is dropped.
			if(!SEsource.isPlaying){
				SEsource.clip = SE_clip[index];
				SEsource.Play();
				return;
			}
		}
	}
	
	// 効果音の番号
	public enum SE {
		/// <summary>
		/// Values are indexes into SE_clip.
		/// </summary>
		TAP = 1,
		PAZZLE_MOVE = 2,
	}

	public void PlaySE(SE se)
	{
		PlaySE((int)se);
	}

	public void StopSE()
	{
		foreach(AudioSource SEsource in SEsources)
		{
			SEsource.Stop();
			SEsource.clip = null;
		}
	}
	
	public void PlayVoice(int index)
	{
		if(index < 0 || index >= Voice.Length)
		{
			return;
		}
		
		foreach(AudioSource VoiceSource in VoiceSources)
		{
			if(!VoiceSource.isPlaying){
				VoiceSource.clip = Voice[index];
				VoiceSource.Play();
				return;
			}
		}
	}
	
	public void StopVoice()
	{
		foreach(AudioSource VoiceSource in VoiceSources)
		{
			VoiceSource.Stop();
			VoiceSource.clip = null;
		}
	}
}
