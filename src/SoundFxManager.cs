/*
 * Holds the game's AudioSources and plays them for other scripts through the static instance set
 * in Awake. Background music is one randomly picked entry of BG, and music and effects are muted
 * separately from SaveData flags. Combo and obstacle sounds are requested by setting the public
 * isPlay flags; Update plays them and then clears them once per frame, so many requests in one
 * frame give one playback each. Win, lose and count-bomb sounds play immediately instead.
 */
using System;
using UnityEngine;

public class SoundFxManager : MonoBehaviour
{
	/// <summary>
	/// This is assigned in Awake, so callers must not use it before this component wakes, and a
	/// second instance would overwrite it.
	/// </summary>
	internal static SoundFxManager instance;

	//UI音效
	public AudioSource objectPickSound;     //按钮点击
	public AudioSource tickSound;
	public AudioSource electricZapSound;
	public AudioSource wrongMoveSound;      //交换宝石无效果

	//下落音效
	public AudioSource columnFallSound;	  //下落音效

	//各种方块连锁音效
	public AudioSource NBSound1;
	public AudioSource NBSound2;
	public AudioSource NBSound3;

	//4连锁
	public AudioSource C_line;				//横条
	public AudioSource C_bomb;				//炸弹
	public AudioSource C_universal;		   //万能

	//5连锁
	public AudioSource D_line;				//横条
	public AudioSource D_bomb;				//炸弹
	public AudioSource D_universal;			//万能

	public AudioSource D_bubble;			//泡泡
	public AudioSource D_cage;			   //笼子
	public AudioSource D_stone;


	//道具使用音效
	public AudioSource ReArrangeSound;
	public AudioSource HammerSound;
	public AudioSource GetKeySound;
	public AudioSource AddMoveSound;

	//过关音效
	public AudioSource StarSound1;
	public AudioSource StarSound2;
	public AudioSource StarSound3;
	public AudioSource WinLevelSound;
	public AudioSource LoseLevelSound;
	public AudioSource BonusSound;
	public AudioSource CoundBombSound;

	public AudioSource[] BG;                //游戏背景音乐
	public AudioSource[] objectDestroy;		//宝石消除音效

	public bool isPlayDestroy = false;        //是否播放消除音效
	public bool isPlayCLine = false;
	public bool isPlayCBomb = false;
	public bool isPlayCUniversal = false;
	public bool isPlayDLine = false;
	public bool isPlayDBomb = false;
	public bool isPlayDUniversal = false;
	public bool isPlayDBubble = false;
	public bool isPlayDCage = false;
	public bool isPlayDStone = false;

	private bool playFallingSound = false;
	/// <summary>
	/// The track is chosen once in Start and reused by MuteMusic, StopBGMusic and PlayBGMusic, so
	/// all of them act on the same track.
	/// </summary>
	public int BGMusciIndex = 0;
	private int DestroySoundIndex = 0;   //消除音效号

	void Awake()
	{
		instance = this;
	}
	void Start()
	{
		BGMusciIndex = UnityEngine.Random.Range(0, BG.Length);
		BG[BGMusciIndex].Play();
		// Mute state is applied after playback starts; a stored value of 0 means the setting is
		// off.
		MuteMusic(SaveData.OpenMusic == 0);
		MuteSound(SaveData.OpenSound == 0);
	}
	public void MuteMusic(bool ismute)  // 静音背景音乐
	{
		BG[BGMusciIndex].mute = ismute;
	}

	/// <summary>
	/// Each effect source is listed one by one, plus the whole objectDestroy array. A newly added
	/// AudioSource field must also be added here, or it will ignore the mute setting.
	/// </summary>
	public void MuteSound(bool ismute)  // 静音所有声效
	{
		objectPickSound.mute = ismute;
		tickSound.mute = ismute;
		electricZapSound.mute = ismute;
		wrongMoveSound.mute = ismute;
		columnFallSound.mute = ismute;

		NBSound1.mute = ismute;
		NBSound2.mute = ismute;
		NBSound3.mute = ismute;

		C_line.mute = ismute;
		C_bomb.mute = ismute;
		C_universal.mute = ismute;

		D_line.mute = ismute;
		D_bomb.mute = ismute;
		D_universal.mute = ismute;

		D_bubble.mute = ismute;
		D_cage.mute = ismute;
		D_stone.mute = ismute;

		ReArrangeSound.mute = ismute;
		HammerSound.mute = ismute;
		GetKeySound.mute = ismute;
		AddMoveSound.mute = ismute;

		StarSound1.mute = ismute;
		StarSound2.mute = ismute;
		StarSound3.mute = ismute;
		WinLevelSound.mute = ismute;
		LoseLevelSound.mute = ismute;
		BonusSound.mute = ismute;
		CoundBombSound.mute = ismute;

		for (int i = 0; i < objectDestroy.Length; i++)
		{
			objectDestroy[i].mute = ismute;
		}
	}

	void Update()   //遍历bool变量播放音效
	{
		if (isPlayDStone)
		{
			D_stone.Play();
		}
		if (isPlayDBubble) //播放气泡破碎音效
		{
			D_bubble.Play();
		}
		if (isPlayDCage)
		{
			D_cage.Play();
		}
		// Line, bomb and universal effects take priority: in any frame where one of them is
		// requested, the plain gem destroy sound is skipped.
		if (isPlayCLine || isPlayCBomb || isPlayCUniversal || isPlayDLine || isPlayDBomb || isPlayDUniversal)
		{
			if (isPlayCLine)
			{
				C_line.Play();
			}
			if (isPlayCBomb)
			{
				C_bomb.Play();
			}
			if (isPlayCUniversal)
			{
				C_universal.Play();
			}
			if (isPlayDLine)
			{
				D_line.Play();
			}
			if (isPlayDBomb)     //播放特效炸弹音效
			{
				D_bomb.Play();
			}
			if (isPlayDUniversal)
			{
				D_universal.Play();
			}
		}
		else if (isPlayDestroy)                // 播放宝石消除音效
		{
			// Levels of 4 and above all share objectDestroy[4]. For example, PlayDestroySound(7)
			// plays index 4, while PlayDestroySound(2) plays index 2.
			if (DestroySoundIndex >= 4)
			{
				objectDestroy[4].Play();
			}
			else
			{
				objectDestroy[DestroySoundIndex].Play();
			}
		}

		//重置标记
		isPlayDestroy = false;
		isPlayCLine = false;
		isPlayCBomb = false;
		isPlayCUniversal = false;
		isPlayDLine = false;
		isPlayDBomb = false;
		isPlayDUniversal = false;
		isPlayDBubble = false;
		isPlayDCage = false;
		isPlayDStone = false;
	}
	internal void StopBGMusic()
	{
		BG[BGMusciIndex].Stop();
	}
	internal void PlayBGMusic()
	{
		BG[BGMusciIndex].Play();
	}
	internal void PlayWinLevelSound()
	{
		WinLevelSound.Play();
	}
	internal void PlayLoseLevelSound()
	{
		LoseLevelSound.Play();
	}
	internal void PlayFallingSound()
	{
		playFallingSound = true;
	}
	internal void StopFallingSound()
	{
		playFallingSound = false;
	}
	/// <summary>
	/// This only records the request; the sound plays in the next Update unless a line, bomb or
	/// universal sound is also requested that frame.
	/// </summary>
	internal void PlayDestroySound(int level)
	{
		DestroySoundIndex = level;
		isPlayDestroy = true;
	}
	internal void PlayCountBombSound()
	{
		CoundBombSound.Play();
	}
	internal void PlayLevelClearSound()
	{

	}
	internal void PlayLevelFailSound()
	{

	}
}
