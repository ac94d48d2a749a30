/*
 * Plays background music on a main looping source and a second source for the fever track, and
 * sound effects on a fixed pool of ten sources. OnStart creates all of these as child objects, and
 * Update and the play methods use them. While a one-shot clip plays on the main source, later
 * PlayBGM requests wait in a queue that Update drains when the clip ends. Effects beyond the
 * pool's capacity also wait, in a second queue that drains as sources finish.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundManager : MonoSingleton<SoundManager>
{
	/// <summary>
	/// 連鎖背景音樂ID
	/// </summary>
	private const int FEVERBGM = 8;
	/// <summary>
	/// 音效數量
	/// </summary>
	private const int AUDIONUM = 10;

	private GameObject mBGMObj;
	/// <summary>
	/// BGM1
	/// </summary>
	private AudioSource mBGM;
	/// <summary>
	/// BGM2 - 連鎖次級BGM
	/// </summary>
	private AudioSource mSecondBGM;

	private GameObject[] mAudioObjAy = new GameObject[AUDIONUM];
	/// <summary>
	/// 音效集合
	/// </summary>
	private AudioSource[] mAudioAy = new AudioSource[AUDIONUM];
	/// <summary>
	/// 正在播放的音效
	/// </summary>
	private Dictionary<int, int> mUsingList = new Dictionary<int, int>();
	/// <summary>
	/// 背景音樂序列
	/// </summary>
	private List<int> mWaitingBGM = new List<int>();
	/// <summary>
	/// 音效序列
	/// </summary>
	private List<int> mWaitingAudio = new List<int>();

	public SoundManager()
	{ }

	public void OnStart()
	{
		// Each source lives on its own child GameObject so effects can overlap. The effect sources
		// are named Audio00 to Audio09.
		gameObject.AddComponent<AudioListener>();
		mBGMObj = new GameObject("BGM");
		mBGMObj.transform.parent = gameObject.transform;
		mBGM = mBGMObj.AddComponent<AudioSource>();
		mBGM.loop = true;
		mBGM.volume = 0.5f;

		GameObject secondBGMObj = new GameObject("BGM2");
		secondBGMObj.transform.parent = gameObject.transform;
		mSecondBGM = secondBGMObj.AddComponent<AudioSource>();
		mSecondBGM.loop = true;
		mSecondBGM.volume = 0.5f;

		mWaitingBGM.Clear();
		mWaitingAudio.Clear();
		mUsingList.Clear();
		for (int i = 0; i < AUDIONUM; i++)
		{
			mAudioObjAy[i] = new GameObject(string.Format("Audio{0:00}", i));
			mAudioObjAy[i].transform.parent = gameObject.transform;
			mAudioAy[i] = mAudioObjAy[i].AddComponent<AudioSource>();
			mAudioAy[i].loop = false;
			mAudioAy[i].volume = 1f;
		}
	}
	private void Update()
	{
		// The scan is skipped when no effect slot is busy and the main music loops, because
		// nothing can have finished that needs a follow-up.
		if (mUsingList.Count == 0 && mBGM.loop)
		{
			return;
		}

		for (int i = 0; i < AUDIONUM; i++)
		{
			// A finished source frees its slot and starts the oldest queued effect, if there is
			// one.
			if (!mAudioAy[i].isPlaying)
			{
				if (mUsingList.ContainsKey(i))
				{
					mUsingList.Remove(i);
					PlayWaitingAudio();
				}
			}
		}
		// When a one-shot clip has ended, the next queued PlayBGM request plays.
		if (!mBGM.loop)
		{
			if (!mBGM.isPlaying)
			{
				PlayWaitingBGM();
			}
		}
	}

	/// <summary>
	/// 播放BGM
	/// </summary>
	/// <param name="musicNo"></param>
	public void PlayBGM(int musicNo)
	{
		// While a one-shot clip is playing, the request is queued instead of cutting the clip off.
		// Otherwise the new track replaces the current one and loops.
		if (mBGM.isPlaying && !mBGM.loop)
		{
			mWaitingBGM.Add(musicNo);
		}
		else
		{
			mBGM.clip = GetMusic(musicNo);
			mBGM.loop = true;
			mBGM.Play();
		}
	}

	/// <summary>
    /// 播放次級BGM(主BGM暫停)
    /// </summary>
    /// <param name="musicNo"></param>
    public void PlaySecondBGM(int musicNo)
    {
        // The main track is paused rather than stopped, so PlayFeverBGM(false) can resume it where
        // it left off.
        if (mBGM.isPlaying)
        {
            mBGM.Pause();
        }
        mSecondBGM.clip = GetMusic(musicNo);
        mSecondBGM.loop = true;
        mSecondBGM.Play();
    }

    /// <summary>
    /// 開啟 or 關閉連鎖二級音樂
    /// </summary>
    /// <param name="isPlay"></param>
    public void PlayFeverBGM(bool isPlay)
    {
        if (isPlay)
            PlaySecondBGM(FEVERBGM);
        else
        {
            mSecondBGM.Stop();
            if(!mBGM.isPlaying)
                mBGM.Play();
        }
    }

	/// <summary>
	/// 播放一次性BGM
	/// </summary>
	/// <param name="musicNo"></param>
	private void PlayNoLoopBGM(int musicNo)
	{
		mBGM.clip = GetMusic(musicNo);
		mBGM.loop = false;
		mBGM.Play();
	}

	/// <summary>
	/// 停止目前BGM
	/// </summary>
	public void StopNowBGM()
	{
		mBGM.Stop();
	}

	/// <summary>
	/// 暫停目前BGM
	/// </summary>
	public void PauseNowBGM()
	{
		mBGM.Pause();
	}

	/// <summary>
	/// 繼續播放目前BGM
	/// </summary>
	public void ContinueNowBGM()
	{
		mBGM.Play();
	}

	/// <summary>
	/// 播過關BGM
	/// </summary>
	public void PlayVictory()
	{
		PlayNoLoopBGM(4);
	}

	/// <summary>
	/// 播失敗BGM
	/// </summary>
	public void PlayDefeat()
	{
		PlayNoLoopBGM(5);
	}

	/// <summary>
	/// 播龍蝦出現BGM
	/// </summary>
	public void PlayBossAppear()
	{
		// Clip 6 plays once. PlayBGM then finds that one-shot playing and queues the boss track,
		// which Update starts when clip 6 ends.
		StopNowBGM();
		PlayNoLoopBGM(6);
		PlayBGM((int)eMUSIC.BOSS);
	}

	/// <summary>
	/// 播龍蝦死亡BGM
	/// </summary>
	public void PlayBossDestroy()
	{
		PlayNoLoopBGM(7);
	}

	/// <summary>
	/// 播音效(可同時播放)
	/// </summary>
	/// <param name="audioNo">音效編號</param>
	public void PlayAudio(int audioNo)
	{
		// The lowest free slot is taken. With all ten busy, the effect number waits in
		// mWaitingAudio. mUsingList uses the slot index as both key and value.
		int id = GetIdleAudio();
		if (id == -1)
		{
			mWaitingAudio.Add(audioNo);
		}
		else
		{
			mUsingList.Add(id, id);
			mAudioAy[id].clip = GetAudio(audioNo);
			mAudioAy[id].Play();
		}
	}

	/// <summary>
	/// 背景音樂開關
	/// </summary>
	/// <param name="enable">是否開啟</param>
	public void BGMEnable(bool enable)
	{
		// 0.5 is the same volume that OnStart gives both music sources.
		if (enable)
		{
			mBGM.volume = 0.5f;
			mSecondBGM.volume = 0.5f;
		}
		else
		{
			mBGM.volume = 0;
			mSecondBGM.volume = 0;
		}
	}

	/// <summary>
	/// 音效開關
	/// </summary>
	/// <param name="enable">是否開啟</param>
	public void AudioEnable(bool enable)
	{
		float vol = 1f;
		if (enable)
		{
			vol = 1;
		}
		else
		{
			vol = 0f;
		}
		for (int i = 0; i < AUDIONUM; i++)
		{
			mAudioAy[i].volume = vol;
		}
		// NGUI's global sound volume follows the same switch, so interface sounds mute together
		// with the effects.
		NGUITools.soundVolume = vol;
	}

	/// <summary>
	/// 取得背景音樂
	/// </summary>
	/// <param name="musicNo">編號</param>
	/// <returns></returns>
	private AudioClip GetMusic(int musicNo)
	{
		// Numbers are zero-padded to two digits, so 8 loads Music/M08. A missing resource gives
		// null.
		return Resources.Load(string.Format("Music/M{0:00}", musicNo)) as AudioClip;
	}

	/// <summary>
	/// 取得音效
	/// </summary>
	/// <param name="audioNo">編號</param>
	/// <returns></returns>
	private AudioClip GetAudio(int audioNo)
	{
		return Resources.Load(string.Format("Audio/A{0:00}", audioNo)) as AudioClip;
	}

	/// <summary>
	/// 播放音效序列
	/// </summary>
	private void PlayWaitingAudio()
	{
		if (mWaitingAudio.Count == 0)
		{
			return;
		}
		int audioNo = mWaitingAudio[0];
		mWaitingAudio.RemoveAt(0);
		PlayAudio(audioNo);
	}

	/// <summary>
	/// 播放背景音樂序列
	/// </summary>
	private void PlayWaitingBGM()
	{
		if (mWaitingBGM.Count == 0)
		{
			return;
		}
		int musicNo = mWaitingBGM[0];
		mWaitingBGM.RemoveAt(0);
		PlayBGM(musicNo);
	}

	/// <summary>
	/// 取得閒置音效
	/// </summary>
	/// <returns></returns>
	private int GetIdleAudio()
	{
		for (int i = 0; i < AUDIONUM; i++)
		{
			if (!mUsingList.ContainsKey(i))
			{
				return i;
			}
		}
		// -1 means every slot is busy, and PlayAudio then queues the effect.
		return -1;
	}
	/// <summary>
	/// 背景音樂編號 (Music/MNN)
	/// </summary>
	public enum eMUSIC
	{
		BOSS = 3,
	}
}
