/*
 * Background-music controller that reads the game's turn state each frame, picks a track id and
 * crossfades to it. Tracks are AudioSources in BGMS, indexed by the integer value of BGMID; NONE
 * means silence and every helper ignores it. Update runs a small state machine. STOP and PLAYING
 * poll CheckBGM, which calls ChangeBGM. CHANGING ramps t from 0 to 1 to fade the new track in and
 * the old one out. SEOFF holds both tracks at reduced volume, and SetVolume(bool) enters or leaves
 * it, keeping the state to return to in beforeMS.
 */
using UnityEngine;

public class BGMManager : SingletonMonoBehaviour<BGMManager>
{
    public AudioSource[] BGMS;

    public BGMID nowPlayingBGM;
    public BGMID beforePlayingBGM;
    /// <summary>
    /// Rate per second at which t rises during a crossfade. At the default 50 and about 60 frames
    /// per second, t passes 1 on the second frame (0.83 after one frame, 1.67 after two).
    /// </summary>
    public float changeSpeed = 50;
    /// <summary>
    /// Volume factor applied to both tracks while in SEOFF.
    /// </summary>
    public float OffVolume = 0.5f;
    /// <summary>
    /// beforeMS holds the state that SEOFF returns to, and musicState selects the branch Update
    /// runs.
    /// </summary>
    MUSICSTATE beforeMS = MUSICSTATE.CHANGING, musicState;
    /// <summary>
    /// Crossfade progress: t is the weight of the new track and 1 - t the weight of the old one.
    /// </summary>
    float t;
    protected override void Awake()
    {
        OnAwakeMustDo();
    }
    void Start()
    {
        musicState = MUSICSTATE.STOP;

        beforePlayingBGM = BGMID.NONE;
        nowPlayingBGM = BGMID.NONE;
        // Starting at 1 means an SEOFF before any crossfade scales only the current track.
        t = 1;
    }

    void Update()
    {
        switch (musicState)
        {
            case MUSICSTATE.STOP:
                CheckBGM();
                break;
            case MUSICSTATE.PLAYING:
                CheckBGM();
                // Reapplied every frame so that changes to the global BGM volume take effect while
                // a track plays.
                SetVolume(nowPlayingBGM, MedicalGameManager.BGMVolume);
                break;
            case MUSICSTATE.CHANGING:
                // Starts the new track on the first CHANGING frame. Play sets full volume, but the
                // t-scaled volume set below overrides it in the same frame.
                if (!IsPlayng(nowPlayingBGM))
                {
                    Play(nowPlayingBGM);
                }
                t += Time.deltaTime * changeSpeed;
                // When the fade completes, the old track is stopped and the state settles on STOP
                // or PLAYING, depending on whether the new id is NONE.
                if (t > 1)
                {
                    t = 1;
                    if (nowPlayingBGM == BGMID.NONE)
                    {
                        musicState = MUSICSTATE.STOP;
                    }
                    else
                    {
                        musicState = MUSICSTATE.PLAYING;
                    }
                    Stop(beforePlayingBGM);
                }
                SetVolume(nowPlayingBGM, t * MedicalGameManager.BGMVolume);
                SetVolume(beforePlayingBGM, (1 - t) * MedicalGameManager.BGMVolume);
                break;
            // In SEOFF, CheckBGM is not called and t does not move, so the track cannot change and
            // a half-done crossfade keeps its mix until SEOFF ends.
            case MUSICSTATE.SEOFF://フェードアウト
                SetVolume(nowPlayingBGM, OffVolume * t * MedicalGameManager.BGMVolume);
                SetVolume(beforePlayingBGM, OffVolume * (1 - t) * MedicalGameManager.BGMVolume);
                break;
        }


    }

    /// <summary>
    /// Stops every source but leaves nowPlayingBGM as it is. ChangeBGM ignores the id already
    /// selected, so CheckBGM does not restart playback until the chosen track differs.
    /// </summary>
    public void AllStop()
    {
        for (int i = 0; i < BGMS.Length; ++i)
        {
            if (BGMS[i].isPlaying) BGMS[i].Stop();
        }
    }
    public void Stop()
    {
        Stop(nowPlayingBGM);
    }


    /// <summary>
    /// false dims the music by entering SEOFF and saving the current state; true restores that
    /// state. The guards mean a second false does not overwrite beforeMS with SEOFF.
    /// </summary>
    public void SetVolume(bool onoff)
    {
        if (onoff)
        {
            if (musicState == MUSICSTATE.SEOFF)
            {
                musicState = beforeMS;
            }
        }
        else
        {
            if (musicState != MUSICSTATE.SEOFF)
            {
                beforeMS = musicState;
                musicState = MUSICSTATE.SEOFF;
            }
        }
    }

    /// <summary>
    /// Requests for the track already selected are ignored. Starting from silence plays the new
    /// track at once at full weight; otherwise a crossfade from the current track begins with t at
    /// 0.
    /// </summary>
    public void ChangeBGM(BGMID bgm)
    {
        if (nowPlayingBGM != bgm)
        {
            if (nowPlayingBGM == BGMID.NONE)
            {
                Stop(beforePlayingBGM);
                nowPlayingBGM = bgm;
                musicState = MUSICSTATE.PLAYING;
                Play(nowPlayingBGM);
                t = 1;
            }
            else
            {
                beforePlayingBGM = nowPlayingBGM;
                nowPlayingBGM = bgm;
                musicState = MUSICSTATE.CHANGING;
                t = 0;
            }
        }
    }
    /// <summary>
    /// These helpers treat NONE as no track and index BGMS by the enum's integer value, so the
    /// array order must match BGMID.
    /// </summary>
    void Stop(BGMID index)
    {
        if (index == BGMID.NONE) return;
        if (IsPlayng(index)) BGMS[(int)index].Stop();
    }
    void Play(BGMID index)
    {
        if (index == BGMID.NONE) return;
        if (!IsPlayng(index))
        {
            BGMS[(int)index].Play();
            SetVolume(index, MedicalGameManager.BGMVolume);
        }
    }
    void SetVolume(BGMID index, float vol)
    {
        if (index == BGMID.NONE) return;
        BGMS[(int)index].volume = vol;
    }
    bool IsPlayng(BGMID index)
    {
        if (index == BGMID.NONE) return false;
        return BGMS[(int)index].isPlaying;
    }
    /// <summary>
    /// Maps the current turn state to a track id and requests it on every polling frame.
    /// </summary>
    void CheckBGM()
    {
        BGMID id = BGMID.NONE;
        //ここで現在のゲームの状態を確認して再生するBGMを決める

        switch (MedicalGameManager.TurnState)
        {
            case MedicalGameManager.TURNSTATE.ORDER_DECI_INI://順番決めのターン
                id = BGMID.NORMAL;
                // Example: coming from TITLE, ChangeBGM(NONE) starts a fade to silence.
                // ChangeBGM(NORMAL) below then sees NONE as current, stops TITLE and starts NORMAL
                // at once, so the result is a hard cut instead of a crossfade.
                if (nowPlayingBGM != id)
                {
                    ChangeBGM(BGMID.NONE);
                }
                break;
            case MedicalGameManager.TURNSTATE.INITIALIZE://初期化
                id = BGMID.NONE;//音楽なし
                break;
            case MedicalGameManager.TURNSTATE.QUIZ:
            case MedicalGameManager.TURNSTATE.QUIZ_SELECT://マスの色クイズの時
            case MedicalGameManager.TURNSTATE.TITLE_GB://背景
                id = BGMID.QUIZ;
                break;
            case MedicalGameManager.TURNSTATE.TITLE://タイトルの時
                id = BGMID.TITLE;
                break;
            case MedicalGameManager.TURNSTATE.TITLE_INITIALSETTING://初期設定の時
            case MedicalGameManager.TURNSTATE.SETTING://設定の時
                id = BGMID.ENDING;
                break;
            default:
                id = BGMID.NORMAL;
                break;
        }

        ChangeBGM(id);
    }
}
