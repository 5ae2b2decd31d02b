/*
 * Plays named sounds from Resources/Sounds. A single SoundManager object is made on first use and
 * kept across scene loads. Each name gets its own AudioSource, which is cached and reused.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Dordevel
{
    /// <summary>
    /// Plays the clips under Resources/Sounds, one AudioSource a name on an object that outlives
    /// its scene.
    /// </summary>
    public class SoundManager : MonoBehaviour
    {
        static SoundManager m_Instance;
        Dictionary<string, AudioSource> m_Sources = new Dictionary<string, AudioSource>();

        static AudioSource GetSource(string name)
        {
            // The object is created lazily and kept with DontDestroyOnLoad, so later scenes reuse
            // the same sources.
            if (m_Instance == null)
            {
                var go = new GameObject("SoundManager");
                DontDestroyOnLoad(go);
                m_Instance = go.AddComponent<SoundManager>();
            }
            AudioSource source;
            // The first request for a name adds an AudioSource and loads its clip; later requests
            // get the same source back.
            if (!m_Instance.m_Sources.TryGetValue(name, out source))
            {
                source = m_Instance.gameObject.AddComponent<AudioSource>();
                source.clip = Resources.Load<AudioClip>("Sounds/" + name);
                m_Instance.m_Sources[name] = source;
            }
            return source;
        }

        public static void Play(string name, bool loop = false, bool oneShot = false)
        {
            var source = GetSource(name);
            if (oneShot)
            {
                // A one-shot overlaps with whatever the source is already playing and ignores
                // loop.
                source.PlayOneShot(source.clip);
            }
            else
            {
                source.loop = loop;
                // Play restarts the source's clip from the start, stopping any sound already on
                // it.
                source.Play();
            }
        }

        public static void Stop(string name)
        {
            // Stopping a name that was never played still creates its source.
            GetSource(name).Stop();
        }
    }
}
