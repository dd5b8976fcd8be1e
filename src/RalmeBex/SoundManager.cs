/*
 * Plays one of three sound effects by integer id, keeping one AudioSource per id and loading all
 * clips from Resources on first use. The first PlaySFX for an id adds a source to the main
 * camera's GameObject, and later calls for that id reuse it. StopSFX only has an effect on ids
 * that have already been played. The ids index the source array, the clip array and the path list
 * in the same order.
 */
using UnityEngine;

namespace RalmeBex
{
    class SoundManager
    {
        public SoundManager()
        {
            
            InitialSFX(); // init sfx
        }

        // -----------------------------------------------
        // SFX
        // -----------------------------------------------
        public const int SFX_MOVED   = 0;
        public const int SFX_SOLVED  = 1;
        public const int SFX_TOUCHED = 2;
        /// <summary>
        /// SFX_COUNT sizes both arrays and the loops, so it must equal the number of paths in
        /// SOUND_FOLDER_LIST.
        /// </summary>
        public const int SFX_COUNT   = 3;
        private AudioClip[] _SFXAudioClip;
        private AudioSource[] _AudioSource = new AudioSource[SFX_COUNT];

        /// <summary>
        /// Resources paths indexed by the SFX_ ids; for example, id 1 (SFX_SOLVED) loads
        /// "Sfx/solved".
        /// </summary>
        private static string[] SOUND_FOLDER_LIST = new string[]
        {
            "Sfx/moved", "Sfx/solved", "Sfx/touched"
        };
        
        /// <summary>
        /// 初始化 sfx
        /// </summary>
        public void InitialSFX()
        {
            // Clearing a slot drops only the reference; any AudioSource already added stays on the
            // camera object.
            for (int i = 0; i < SFX_COUNT; i++)
            {
                _AudioSource[i] = null;
            }
        }

        /// <summary>
        /// 載入 sfx audioclip
        /// </summary>
        AudioClip[] LoadSFXAudioClip()
        {
            // All clips are loaded on the first call only; a path that yields no AudioClip leaves
            // a null entry because of the as cast.
            if (_SFXAudioClip == null)
            {
                _SFXAudioClip = new AudioClip[SFX_COUNT];
                for (int i = 0; i < SFX_COUNT; i++)
                {
                    _SFXAudioClip[i] = Resources.Load(SOUND_FOLDER_LIST[i]) as AudioClip;
                }
            }
            return _SFXAudioClip;
        }

        /// <summary>
        /// 播放 sfx
        /// </summary>
        public void PlaySFX(int sfx_id, float volume, bool loop)
        {
            // An id outside 0 to SFX_COUNT - 1 throws an index exception here.
            AudioSource audio_source = _AudioSource[sfx_id];
            // Volume and loop are applied only when the source is created, so PlaySFX(0, 0.5f)
            // followed by PlaySFX(0, 1f) plays at 0.5 both times.
            if (audio_source == null)
            {
                audio_source = Camera.main.gameObject.AddComponent<AudioSource>();
                audio_source.clip = LoadSFXAudioClip()[sfx_id];
                audio_source.volume = volume;
                audio_source.loop = loop;

                _AudioSource[sfx_id] = audio_source;
            }
            // Calling Play on a source that is already playing restarts its clip.
            audio_source.Play();
        }

        public void PlaySFX(int sfx_id, bool loop)
        {
            PlaySFX(sfx_id, 1f, loop);
        }

        public void PlaySFX(int sfx_id, float volume = 1f)
        {
            PlaySFX(sfx_id, volume, false);
        }

        /// <summary>
        /// 停止 sfx 播放
        /// </summary>
        public void StopSFX(int sfx_id)
        {
            // An id that has never been played has no source yet, so this does nothing.
            AudioSource audio_source = _AudioSource[sfx_id];
            if (audio_source != null)
            {
                audio_source.Stop();
            }
        }
    }
}
