/*
 * Plays game sound effects on a pool of AudioSources and shuffles background music on a separate
 * source, following the mute flags stored by PlayerProfiler. UpdateMute copies those flags and
 * starts or stops the music coroutine, so it must be called after they change. An effect takes the
 * first idle source, while a high-priority effect always takes the first source and interrupts
 * whatever is playing there.
 */
using UnityEngine;
using System.Collections;
using System.Linq;

public class SoundController : Singleton<SoundController>
{
    [SerializeField]
    AudioSource[] SoundsSource;
    [SerializeField]
    AudioSource MusicSource;

    bool MuteSound = false;
    bool MuteMusic = false;

    Coroutine MusicCor;

    protected override void AwakeSingleton()
    {
        UpdateMute();
    }

    public void PlayClick()
    {
        PlaySound(B.Sounds.Click);
    }

    public void PlayJump()
    {
        PlaySound(B.Sounds.Jump);
    }

    public void PlayCollision(float volume)
    {
        PlaySound(B.Sounds.Collision, volume);
    }

    public void PlayDeadSound()
    {
        PlaySound(B.Sounds.DeadSound, 1, false, true);
    }
    public void PlayBackButton()
    {
        PlaySound(B.Sounds.BackButton);
    }

    public void PlayPortal()
    {
        PlaySound(B.Sounds.Portal);
    }

    public void PlaySwitch()
    {
        PlaySound(B.Sounds.Switch);
    }

    public void PlayStar()
    {
        PlaySound(B.Sounds.Star);
    }

    public void UpdateMute()
    {
        MuteSound = PlayerProfiler.MuteSound;
        MuteMusic = PlayerProfiler.MuteMusic;

        PlayStopMusic(!MuteMusic);
    }

    private void PlayStopMusic(bool play)
    {
        if (play)
        {
            // The null check keeps a second call from starting a parallel music loop.
            if (MusicCor == null)
            {
                MusicCor = StartCoroutine(PlayMusic());
            }
        }
        else
        {
            if (MusicCor != null)
            {
                StopCoroutine(MusicCor);
            }
            // Clearing the handle after stopping lets the next play request start a fresh
            // coroutine.
            MusicCor = null;
            MusicSource.Stop();
        }
       
    }

    private void PlaySound(AudioClip clip, float volume = 1f, bool loop = false, bool hightPrior = false)
    {
        if (MuteSound)
        {
            return;
        }

        AudioSource source;
        // hightPrior в резерве всегда, нельзя заменить
        if (hightPrior)
        {
            source = SoundsSource.First();
        }
        else
        {
            // If every source is busy, FirstOrDefault yields null and the check below drops the
            // sound.
            source = SoundsSource.FirstOrDefault(s => !s.isPlaying);
        }
        if (source == null)
        {
            return;
        }

        // дубли очищаем, чтоб не заспамило
        if (loop && source.clip == clip && source.isPlaying)
        {
            // A looping clip that is already playing on this source only has its volume updated
            // and is not restarted.
            source.volume = volume;
        }
        else
        {
            source.clip = clip;
            source.loop = loop;
            source.Stop();
            source.volume = volume;
            source.Play();
        }
    }
    

    private IEnumerator PlayMusic()
    {
        // The coroutine ends at once when there are no clips or when music is muted at start.
        if (B.Sounds.Music.Count() <= 0 || MuteMusic)
            yield break;
        
        var rnd = new System.Random();
        // Looping is turned off so each clip finishes and the polling below can choose the next
        // one.
        MusicSource.loop = false;

        while (true) // вечный цикл
        {
            if (!MusicSource.isPlaying)
            {
                // The next clip is chosen at random and may repeat the previous one.
                AudioClip clip = B.Sounds.Music[rnd.Next(0, B.Sounds.Music.Count())];
                MusicSource.clip = clip;
                MusicSource.Play();
            }
            // WaitForSecondsRealtime ignores Time.timeScale, so music keeps rotating even at a
            // time scale of 0.
            yield return new WaitForSecondsRealtime(2f);
        }
    }
}
