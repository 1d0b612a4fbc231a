/*
 * Plays sound clips through a pool of reusable AudioSources grouped by SoundLayer. Each volume is
 * a per-clip base times a per-layer factor, times a per-tag factor when one exists. createClip
 * loads a clip and stores its base volume; PlaySound takes a pooled source, records it in its
 * layer list and starts it. Update removes finished sources from the layers and returns the
 * manager's own sources to the pool. SetLayerVolumes, SetLayerState and SetVolumeGameTag change
 * the factors in m_currentVolumes and then reapply them to every layered source through
 * updateVolume; a clip must be registered with createClip before it is played.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Mgr Sound
/// </summary>

public class MgrSound : BaseSingleton<MgrSound>
{
    /// <summary>
    /// Separate source with linear rolloff; it is kept out of the layer lists, so Update and
    /// updateVolume never touch it.
    /// </summary>
    private AudioSource         m_bgmSources;
    /// <summary>
    /// Loaded clips, keyed by the name passed to createClip.
    /// </summary>
    private Dictionary<string, AudioClip>       m_clips = new Dictionary<string,AudioClip>();
    /// <summary>
    /// Free pool of sources; sources in use are held only in m_layerSources.
    /// </summary>
    private List<AudioSource>                   m_sources = new List<AudioSource>();
    /// <summary>
    /// Base volume per clip, stored under both the requested name and the loaded asset's name.
    /// </summary>
    private Dictionary<string, float>           m_volumes = new Dictionary<string, float>();
    /// <summary>
    /// Multipliers keyed by layer name (for example "Game") or by "#" plus a tag name (for example
    /// "#Slot").
    /// </summary>
    private Dictionary<string, float>           m_currentVolumes = new Dictionary<string, float>();
    private Dictionary<SoundLayer, List<AudioSource>>   m_layerSources = new Dictionary<SoundLayer, List<AudioSource>>();
    /// <summary>
    /// Scratch list of sources to drop from a layer, because a list cannot be changed while it is
    /// being enumerated.
    /// </summary>
    private List<AudioSource>                           m_layerRemoveSources = new List<AudioSource>();
    /// <summary>
    /// Which layers are marked active; only Popup and Simulation affect volumes, in SetLayerState.
    /// </summary>
    private Dictionary<SoundLayer, bool> m_layerActiveState = new Dictionary<SoundLayer, bool>();
    /// <summary>
    /// Public views of the live layer lists, reassigned on each Update.
    /// </summary>
    public List<AudioSource>    m_noneLayer       = new List<AudioSource>();
    public List<AudioSource>    m_popupLayer      = new List<AudioSource>();
    public List<AudioSource>    m_simulationLayer = new List<AudioSource>();
    public List<AudioSource>    m_gameLayer       = new List<AudioSource>();

    void Awake()
    {
        DontDestroyOnLoad(this);

        //  create audio sources
        for (int i = 0; i < 20; i++)
        {
            GameObject soundObject = new GameObject("no_name");
            soundObject.transform.parent = this.transform;

            m_sources.Add(soundObject.AddComponent<AudioSource>());
        }

        // create bgm audio source
        GameObject bgmSoundObject = new GameObject("bgm");
        bgmSoundObject.transform.parent = this.transform;
        m_bgmSources = bgmSoundObject.AddComponent<AudioSource>();
        m_bgmSources.rolloffMode = AudioRolloffMode.Linear;

        m_layerSources[SoundLayer.None]       = new List<AudioSource>();
        m_layerSources[SoundLayer.Popup]      = new List<AudioSource>();
        m_layerSources[SoundLayer.Simulation] = new List<AudioSource>();
        m_layerSources[SoundLayer.Game]       = new List<AudioSource>();
        m_layerSources[SoundLayer.Bgm]        = new List<AudioSource>();

        // Every layer starts at full volume.
        m_currentVolumes[SoundLayer.None.ToString()]     = 1f;
        m_currentVolumes[SoundLayer.Popup.ToString()]    = 1f;
        m_currentVolumes[SoundLayer.Simulation.ToString()] = 1f;
        m_currentVolumes[SoundLayer.Game.ToString()]       = 1f;
        m_currentVolumes[SoundLayer.Bgm.ToString()]        = 1f;
        
        // These keys have no "#" prefix, while PlaySound and updateVolume look up "#" plus the
        // tag. Tag factors therefore take effect only after SetVolumeGameTag writes the "#" keys.
        m_currentVolumes[SoundTag.None.ToString()]     = 1f;
        m_currentVolumes[SoundTag.Derby.ToString()]    = 1f;
        m_currentVolumes[SoundTag.Slot.ToString()]     = 1f;
        m_currentVolumes[SoundTag.Baccarat.ToString()] = 1f;
        m_currentVolumes[SoundTag.Bingo.ToString()]    = 1f;

        // Initial state: Game and Bgm are active, Popup and Simulation are inactive.
        m_layerActiveState[SoundLayer.None]       = false;
        m_layerActiveState[SoundLayer.Popup]      = false;
        m_layerActiveState[SoundLayer.Simulation] = false;
        m_layerActiveState[SoundLayer.Game]       = true;
        m_layerActiveState[SoundLayer.Bgm]        = true;
    }

    void Update()
    {
        foreach (KeyValuePair<SoundLayer, List<AudioSource>> layer in m_layerSources)
        {
            foreach (AudioSource source in layer.Value)
            {
                // A source counts as finished once isPlaying is false, which includes sources
                // stopped by StopSound or StopAllSound and paused ones.
                if (!source.isPlaying)
                {
                    // Only sources parented to the manager are cleared and pooled. Sources from
                    // AddPlayInLayer, and unparented ones that getSource had to create, are just
                    // dropped from the layer.
                    if (source.transform.parent == this.transform)
                    {
                        source.clip = null;
                        putSource(source);
                    }

                    m_layerRemoveSources.Add(source);
                }
            }

            foreach (AudioSource source in m_layerRemoveSources)
            {
                m_layerSources[layer.Key].Remove(source);
            }

            m_layerRemoveSources.Clear();
        }

        m_noneLayer       = m_layerSources[SoundLayer.None];
        m_popupLayer      = m_layerSources[SoundLayer.Popup];
        m_simulationLayer = m_layerSources[SoundLayer.Simulation];
        m_gameLayer       = m_layerSources[SoundLayer.Game];
    }

    public void createClip(string clipName, float volume)
    {
        // Loads from Resources/Sound. A failed load stores a null clip, and only the requested
        // name gets a volume.
        AudioClip clip      = Resources.Load("Sound/" + clipName) as AudioClip;
        m_clips[clipName]  = clip;
        // The volume is also stored under the asset name because updateVolume looks volumes up by
        // source.clip.name, while PlaySound uses the requested name.
        if (clip != null)
            m_volumes[clip.name] = volume;
        m_volumes[clipName] = volume;
    }

    /*
        레이어, 태그, 루프, 피치변조
    */
    public void PlaySound(string clipName, SoundLayer layer = SoundLayer.None, SoundTag tag = SoundTag.None, bool loop = false, float pitch = 1f)
    {
        AudioSource source = getSource();
        // The source joins its layer before playing; Update removes it once it stops.
        m_layerSources[layer].Add(source);

        source.clip   = m_clips[clipName];
        // Example: base 0.8 from createClip, the Game layer at 0.4 and "#Slot" at 1 give 0.32;
        // with "#Slot" at 0 the sound is silent.
        source.volume = getCurrentVolume(layer.ToString(), "#" + tag.ToString(), clipName);
        source.loop   = loop;
        source.pitch  = pitch;
        // The name encodes layer, clip and tag, for example "@Game_coin#Slot"; updateVolume reads
        // the tag back from the text starting at "#".
        source.name   = "@" + layer.ToString() + "_" + source.clip.name;
        if (tag != SoundTag.None)
            source.name = source.name + "#" + tag.ToString();

        source.Play();
    }

    // 외부에서 제작한 audio source 를 사운드 매니저에 추가
    public void AddPlayInLayer(AudioSource source, SoundLayer layer)
    {
        // The caller's source gets no volume here; updateVolume adjusts it only if its clip name
        // was registered through createClip. Because it is not parented to the manager, Update
        // drops it from the layer when it stops instead of pooling it.
        m_layerSources[layer].Add(source);
        source.Play();
    }

    // 사운드 레이어 별 볼륨 조절
    public void SetLayerVolumes(SoundLayer layer, float volume)
    {
        // SetLayerState later replaces the Simulation, Game and Bgm factors, whatever value is set
        // here.
        m_currentVolumes[layer.ToString()] = volume;
        
        updateVolume();
    }

    // 실행지연(초)을 기다렸다가 재생하기 위한 함수
    public void PlaySoundDelay(string clipName, SoundLayer layer = SoundLayer.None, SoundTag tag = SoundTag.None, bool loop = false, float delay = 0)
    {
        // No pitch is passed on, so a delayed sound always plays at pitch 1.
        StartCoroutine(delayPlay(clipName, layer, tag, loop, delay));
    }
    private System.Collections.IEnumerator delayPlay(string clipName, SoundLayer layer, SoundTag tag, bool loop, float delay)
    {
        yield return new WaitForSeconds(delay);

        PlaySound(clipName, layer, tag, loop);
    }

    public void StopAllSound()
    {
        // Stopped sources stay in their layer until the next Update returns them to the pool.
        foreach (KeyValuePair<SoundLayer, List<AudioSource>> layer in m_layerSources)
        {
            foreach (AudioSource source in layer.Value)
            {
                source.Stop();
            }
        }    
    }

    // stop all sound of clip name in layer (tag is not used)
    public void StopSound(string clipName, SoundLayer layer = SoundLayer.None, SoundTag tag = SoundTag.None)
    {
        // Matches the loaded asset name, not the key given to createClip, and the tag is ignored.
        foreach (AudioSource source in m_layerSources[layer])
        {
            if (source.clip.name.Equals(clipName))
            {
                source.Stop();
            }   
        }
    }

    // is clip name play in layer
    public bool IsPlaying(string clipName, SoundLayer layer = SoundLayer.None)
    {
        // Checks only membership in the layer list, not isPlaying, so a source stopped since the
        // last Update still counts.
        foreach (AudioSource source in m_layerSources[layer])
        {
            if (source.clip.name.Equals(clipName))
            {
                return true;
            }   
        }

        return false;
    }

    private AudioSource getSource()
    {
        AudioSource source = null;

        if (m_sources.Count > 0)
        {
            // Sources are taken from the front of the pool.
            source = m_sources[0];
            m_sources.RemoveAt(0);
        }
        else
        {
            // When every pooled source is in use, a new unparented source is created.
            Debug.LogWarning("new create AudioSource");
            GameObject soundObject = new GameObject("no_name");
            source = soundObject.AddComponent<AudioSource>();
        }

        return source;
    }

    private void putSource(AudioSource source)
    {
        // A source returned twice could be handed to two sounds at once, so duplicates are logged
        // and ignored.
        if (m_sources.Contains(source))
        {
            Debug.LogError("AudioSource duplicated");
            return;
        }

        source.gameObject.name = "no_name";
        m_sources.Add(source);
    }

    public void SetLayerState(SoundLayer layer, bool active)
    {
        m_layerActiveState[layer] = active;

        // The Popup and Simulation states set the (Simulation, Game, Bgm) factors. Both active
        // gives (0.4, 0.1, 0), Popup only (0.4, 0.4, 0.4), Simulation only (1, 0.4, 0) and neither
        // (1, 1, 1). The states of other layers are stored but change nothing.
        if (m_layerActiveState[SoundLayer.Popup] == true && m_layerActiveState[SoundLayer.Simulation] == true)
        {
            m_currentVolumes[SoundLayer.Simulation.ToString()] = 0.4f;
            m_currentVolumes[SoundLayer.Game.ToString()]       = 0.1f;
            m_currentVolumes[SoundLayer.Bgm.ToString()]        = 0f;
        }

        if (m_layerActiveState[SoundLayer.Popup] == true && m_layerActiveState[SoundLayer.Simulation] == false)
        {
            m_currentVolumes[SoundLayer.Simulation.ToString()] = 0.4f;
            m_currentVolumes[SoundLayer.Game.ToString()]       = 0.4f;
            m_currentVolumes[SoundLayer.Bgm.ToString()]        = 0.4f;
        }

        if (m_layerActiveState[SoundLayer.Popup] == false && m_layerActiveState[SoundLayer.Simulation] == true)
        {
            m_currentVolumes[SoundLayer.Simulation.ToString()] = 1f;
            m_currentVolumes[SoundLayer.Game.ToString()]       = 0.4f;
            m_currentVolumes[SoundLayer.Bgm.ToString()]        = 0f;
        }

        if (m_layerActiveState[SoundLayer.Popup] == false && m_layerActiveState[SoundLayer.Simulation] == false)
        {
            m_currentVolumes[SoundLayer.Simulation.ToString()] = 1f;
            m_currentVolumes[SoundLayer.Game.ToString()]       = 1f;
            m_currentVolumes[SoundLayer.Bgm.ToString()]        = 1f;
        }

        updateVolume();
    }

    // 볼륨 제어용 게임 테그 지정 함수
    public void SetVolumeGameTag(SoundTag tag)
    {
        // The chosen game tag gets factor 1 and the other three get 0; None mutes all four tagged
        // groups. Sounds played with SoundTag.None are unaffected because "#None" is never set.
        if (tag == SoundTag.None)
        {
            m_currentVolumes["#"+SoundTag.Derby.ToString()]    = 0;
            m_currentVolumes["#"+SoundTag.Slot.ToString()]     = 0;
            m_currentVolumes["#"+SoundTag.Baccarat.ToString()] = 0;
            m_currentVolumes["#"+SoundTag.Bingo.ToString()]    = 0;
        }
        else if (tag == SoundTag.Derby)
        {
            m_currentVolumes["#"+SoundTag.Derby.ToString()] = 1;
            m_currentVolumes["#"+SoundTag.Slot.ToString()]     = 0;
            m_currentVolumes["#"+SoundTag.Baccarat.ToString()] = 0;
            m_currentVolumes["#"+SoundTag.Bingo.ToString()]    = 0;
        }
        else if (tag == SoundTag.Slot)
        {
            m_currentVolumes["#"+SoundTag.Derby.ToString()]    = 0;
            m_currentVolumes["#"+SoundTag.Slot.ToString()]     = 1;
            m_currentVolumes["#"+SoundTag.Baccarat.ToString()] = 0;
            m_currentVolumes["#"+SoundTag.Bingo.ToString()]    = 0;
        }
        else if (tag == SoundTag.Baccarat)
        {
            m_currentVolumes["#"+SoundTag.Derby.ToString()]    = 0;
            m_currentVolumes["#"+SoundTag.Slot.ToString()]     = 0;
            m_currentVolumes["#"+SoundTag.Baccarat.ToString()] = 1;
            m_currentVolumes["#"+SoundTag.Bingo.ToString()]    = 0;
        }
        else if (tag == SoundTag.Bingo)
        {
            m_currentVolumes["#"+SoundTag.Derby.ToString()]    = 0;
            m_currentVolumes["#"+SoundTag.Slot.ToString()]     = 0;
            m_currentVolumes["#"+SoundTag.Baccarat.ToString()] = 0;
            m_currentVolumes["#"+SoundTag.Bingo.ToString()]    = 1;
        }

        updateVolume();
    }

    private void updateVolume()
    {
        foreach (KeyValuePair<SoundLayer, List<AudioSource>> layer in m_layerSources)
        {
            foreach (AudioSource source in layer.Value)
            {
                // Sources without a clip, or whose clip name was never registered, keep their
                // current volume.
                if (source.clip == null || !m_volumes.ContainsKey(source.clip.name))
                    continue;

                // Tagged sources pass "#Tag" taken from their name; untagged sources pass an empty
                // tag, which matches no tag key.
                if (source.name.Contains("#"))
                {
                    source.volume = getCurrentVolume(layer.Key.ToString(), source.name.Substring(source.name.IndexOf("#")), source.clip.name);
                }
                else
                {
                    source.volume = getCurrentVolume(layer.Key.ToString(), string.Empty, source.clip.name);
                }
            }
        }
    }

    private float getCurrentVolume(string layer, string tag, string clipName)
    {
        // The tag factor applies only if its key exists, so "#None" or an empty tag leaves just
        // clip volume times layer volume.
        float volume = m_volumes[clipName] * m_currentVolumes[layer.ToString()];
        
        if (m_currentVolumes.ContainsKey(tag))
            volume *= m_currentVolumes[tag];

        return volume;
    }
}
