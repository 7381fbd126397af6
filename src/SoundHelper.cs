/*
 * Static calls all go through getInstance, whose AddComponent runs Awake at once and so sets
 * instance before it returns. Awake makes a child source for each SoundType, indexed by its value.
 * Play checks the channel's switch, finds the clip and puts it on that channel's source, so a new
 * sound replaces whatever that channel was playing. A source's volume is always its group setting
 * times a per-channel fade factor, which Update moves toward its target each frame.
 */
using UnityEngine;

/// <summary>
/// All game sounds. One AudioSource a SoundType, on objects under a "SoundHelper" object made on
/// first use. Clips are found by name in the AudioClipArr table, else loaded from Resources.
/// Music and other sounds each have an on/off switch and a volume.
/// </summary>
public class SoundHelper : MonoBehaviour
{
	public static class SoundList
	{
		//番种，顺序对应 effects/fans/fan1.. 的音效
		public static string[] fans = new string[] {
			"平胡", "门清", "自摸", "碰碰胡", "混一色", "清一色", "一条龙", "七对",
			"豪华七对", "十三幺", "杠上开花", "海底捞月", "抢杠胡", "天胡", "地胡", "边张",
			"坎张", "单钓", "全求人", "字一色"
		};
	}

	public static string E_KaiShi = "effects/kaishi";
	public static string E_BkSound = "music/bkmusic";
	public static string E_ZhuaPai = "effects/zhuapai";
	public static string E_LiuJu1 = "effects/liuju1";
	public static string E_LiuJu2 = "effects/liuju2";
	public static string E_FenPai = "effects/fenpai";

	//每个显示座位的语音，座位号，女声加4
	public static int[] PlayerSoundIndex = new int[] { 0, 1, 2, 3 };

	//快捷聊天，5页每页6条，"id=文字"，少于3个字符为空按钮
	public static string[][] funnysnd_item = new string[][] {
		new string[] { "1=大家好，很高兴见到各位！", "2=快点吧，我等得花儿都谢了", "3=不好意思，刚才掉线了",
			"4=再来一局怎么样？", "5=今天手气真不错", "6=和你合作真是太愉快了" },
		new string[] { "7=别聊了，专心打牌吧", "8=你的牌打得也太好了", "9=这牌没法打了",
			"10=又被你胡了", "11=下次一定赢回来", "12=谢谢大家，我先走了" },
		new string[] { "13=打一张给我碰碰嘛", "14=不要走，决战到天亮", "15=各位，加油啊",
			"16=哎呀，又放炮了", "17=今天运气太背了", "18=稳住，我们能赢" },
		new string[] { "19=快出牌啊", "20=我胡了，承让承让", "21=看我杠上开花",
			"22=这把牌真大", "23=别急，慢慢来", "24=高手，佩服佩服" },
		new string[] { "25=交个朋友吧", "26=先听牌再说", "27=我要做清一色了",
			"28=这张牌你也敢打？", "", "" }
	};

	private static SoundHelper instance = null;
	private static AudioClipArr clipArr = null;
	private static bool backEnable = true;
	private static bool otherEnable = true;
	private static float backVal = 1f;
	private static float otherVal = 1f;
	private static string bkSoundName = null;
	private static bool bkLoop = true;

	private AudioSource[] sources;
	private float[] smoothVal;		//渐变中的音量系数
	private float[] smoothTo;
	private float[] smoothSpeed;

	private static SoundHelper getInstance()
	{
		if (instance == null)
		{
			new GameObject("SoundHelper").AddComponent<SoundHelper>();
		}
		return instance;
	}

	/// <summary>
	/// Makes the sources.
	/// </summary>
	void Awake()
	{
		instance = this;
		// Seven channels give seven children named after the SoundType members. Each fade factor
		// starts at 1 (full setting).
		int count = System.Enum.GetValues(typeof(SoundType)).Length;
		sources = new AudioSource[count];
		smoothVal = new float[count];
		smoothTo = new float[count];
		smoothSpeed = new float[count];
		for (int i = 0; i < count; i++)
		{
			GameObject go = new GameObject(((SoundType)i).ToString());
			go.transform.parent = transform;
			sources[i] = go.AddComponent<AudioSource>();
			sources[i].playOnAwake = false;
			smoothVal[i] = 1f;
			smoothTo[i] = 1f;
		}
		UpdateVolume();
	}

	void Update()
	{
		for (int i = 0; i < smoothVal.Length; i++)
		{
			if (smoothVal[i] != smoothTo[i])
			{
				// MoveTowards stops exactly on the target, so the inequality test ends the fade.
				smoothVal[i] = Mathf.MoveTowards(smoothVal[i], smoothTo[i], smoothSpeed[i] * Time.deltaTime);
				sources[i].volume = GetVolume((SoundType)i) * smoothVal[i];
			}
		}
	}

	private static bool IsEnable(SoundType type)
	{
		// Only backSound uses the music settings; the other six channels share one switch and one
		// volume.
		return type == SoundType.backSound ? backEnable : otherEnable;
	}

	private static float GetVolume(SoundType type)
	{
		return type == SoundType.backSound ? backVal : otherVal;
	}

	private static void UpdateVolume()
	{
		SoundHelper sh = getInstance();
		for (int i = 0; i < sh.sources.Length; i++)
		{
			sh.sources[i].volume = GetVolume((SoundType)i) * sh.smoothVal[i];
		}
	}

	/// <summary>
	/// A clip by name from the AudioClipArr table, else from Resources.
	/// </summary>
	private static AudioClip GetClip(string name)
	{
		if (clipArr == null)
		{
			// Searched for again on every call while none has been found.
			clipArr = Object.FindObjectOfType(typeof(AudioClipArr)) as AudioClipArr;
		}
		AudioClip clip = null;
		if (clipArr != null)
		{
			clip = clipArr.ReadAudio(name);
		}
		if (clip == null)
		{
			clip = Resources.Load(name, typeof(AudioClip)) as AudioClip;
		}
		return clip;
	}

	private static void Play(string name, SoundType type, bool loop)
	{
		SoundHelper sh = getInstance();
		// Does nothing when the name is null, the channel's group is off, or no clip is found.
		if (name == null || !IsEnable(type))
		{
			return;
		}
		AudioClip clip = GetClip(name);
		if (clip == null)
		{
			return;
		}
		AudioSource src = sh.sources[(int)type];
		src.clip = clip;
		src.loop = loop;
		src.Play();
	}

	public static void PlaySound(string name, SoundType type)
	{
		Play(name, type, false);
	}

	public static void PlaySound(string name, SoundType type, Transform at)
	{
		if (at != null)
		{
			// The channel's source stays at that position for later sounds on the same channel.
			getInstance().sources[(int)type].transform.position = at.position;
		}
		Play(name, type, false);
	}

	public static void PlayBKSound(string name, SoundType type, bool loop)
	{
		if (type == SoundType.backSound)
		{
			// Remembered before Play's switch test, so music asked for while switched off starts
			// when it is switched on.
			bkSoundName = name;
			bkLoop = loop;
		}
		Play(name, type, loop);
	}

	public static void StopSound(SoundType type)
	{
		if (type == SoundType.backSound)
		{
			// Clearing the name keeps SetBackSoundEnable(true) from restarting music stopped here.
			bkSoundName = null;
		}
		getInstance().sources[(int)type].Stop();
	}

	/// <summary>
	/// Brings the channel's volume to volume (0..1 of its setting) over time seconds.
	/// </summary>
	public static void SetSmoothSound(SoundType type, float volume, float time)
	{
		SoundHelper sh = getInstance();
		int i = (int)type;
		sh.smoothTo[i] = Mathf.Clamp01(volume);
		if (time > 0)
		{
			// The speed makes the fade last time seconds. For example, going from 1 to 0.25 over 3
			// s gives 0.25 a second.
			sh.smoothSpeed[i] = Mathf.Abs(sh.smoothTo[i] - sh.smoothVal[i]) / time;
		}
		else
		{
			sh.smoothVal[i] = sh.smoothTo[i];
			// Update only touches channels mid-fade, so the instant case sets the volume itself.
			sh.sources[i].volume = GetVolume(type) * sh.smoothVal[i];
		}
	}

	//语音：v+语音号+_+名字
	private static void PlayVoice(string name, int voiceIndex, SoundType type)
	{
		// For example, PlayFunnyTalkSound("12", 5) plays "v5_talk12".
		Play("v" + voiceIndex + "_" + name, type, false);
	}

	public static void PlayDapaiSound(string name, int voiceIndex)
	{
		PlayVoice(name, voiceIndex, SoundType.playerSound);
	}

	public static void PlayCardSound(string paiVal, int voiceIndex)
	{
		PlayVoice(paiVal, voiceIndex, SoundType.playerSound);
	}

	public static void PlayFunnyTalkSound(string id, int voiceIndex)
	{
		PlayVoice("talk" + id, voiceIndex, SoundType.chatSound);
	}

	/// <summary>
	/// Text of a quick-chat id; null when there is none.
	/// </summary>
	public static string GetFunnyText(string id)
	{
		if (id == null)
		{
			return null;
		}
		for (int i = 0; i < funnysnd_item.Length; i++)
		{
			for (int j = 0; j < funnysnd_item[i].Length; j++)
			{
				string item = funnysnd_item[i][j];
				// Empty slots (shorter than 3 characters) are skipped.
				if (item == null || item.Length < 3)
				{
					continue;
				}
				int pos = item.IndexOf('=');
				// The whole text before '=' must equal id, so "1" does not match "10=…".
				if (pos > 0 && item.Substring(0, pos) == id)
				{
					return item.Substring(pos + 1);
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Volume 0..1; true the music, false all other sounds.
	/// </summary>
	public static void SetSoundVal(bool isBackSound, float value)
	{
		getInstance();
		// For example, 1.5 becomes 1 and −0.2 becomes 0.
		value = Mathf.Clamp01(value);
		if (isBackSound)
		{
			backVal = value;
		}
		else
		{
			otherVal = value;
		}
		UpdateVolume();
	}

	/// <summary>
	/// Music off stops it; on again resumes the music that was playing.
	/// </summary>
	public static void SetBackSoundEnable(bool enable)
	{
		SoundHelper sh = getInstance();
		backEnable = enable;
		if (!enable)
		{
			sh.sources[(int)SoundType.backSound].Stop();
		}
		else if (bkSoundName != null)
		{
			// Play assigns the clip and calls Play again, so the music starts over from its
			// beginning.
			Play(bkSoundName, SoundType.backSound, bkLoop);
		}
	}

	public static void SetOtherSoundEnable(bool enable)
	{
		SoundHelper sh = getInstance();
		otherEnable = enable;
		// Switching back on starts nothing; only later sounds play.
		if (!enable)
		{
			for (int i = 0; i < sh.sources.Length; i++)
			{
				if (i != (int)SoundType.backSound)
				{
					sh.sources[i].Stop();
				}
			}
		}
	}
}
