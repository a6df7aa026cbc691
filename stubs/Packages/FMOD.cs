// Stand-in for FMOD for Unity (FMODUnity, FMOD.Studio), an audio device: nothing is played. Each
// play, stop, one-shot and parameter change is logged, and emitters and VCAs keep their state
// (playing, parameters, volume per VCA path) for whoever looks.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace FMOD.Studio
{
    public enum STOP_MODE
    {
        ALLOWFADEOUT,
        IMMEDIATE
    }

    public class EventInstance
    {
        private readonly string path;
        private readonly Dictionary<string, float> parameters = new Dictionary<string, float>();

        internal EventInstance(string path) { this.path = path; }

        public bool playing { get; private set; }

        public void start()
        {
            playing = true;
            Debug.Log($"[fmod] play {path}");
        }

        public void stop(STOP_MODE mode)
        {
            if (!playing) return;
            playing = false;
            Debug.Log($"[fmod] stop {path}");
        }

        /// <summary>Logged only when the value changes, as scripts may set it every frame.</summary>
        public void setParameterByName(string name, float value)
        {
            if (parameters.TryGetValue(name, out float old) && old == value) return;
            parameters[name] = value;
            Debug.Log($"[fmod] {path}: {name} = {value:0.##}");
        }

        public void getParameterByName(string name, out float value) => parameters.TryGetValue(name, out value);
    }

    public class VCA
    {
        private readonly string path;

        internal VCA(string path) { this.path = path; }

        public void setVolume(float volume)
        {
            FMODUnity.RuntimeManager.volumes[path] = volume;
            Debug.Log($"[fmod] {path} volume = {volume}");
        }

        public void getVolume(out float volume) => volume = FMODUnity.RuntimeManager.volumes.TryGetValue(path, out float v) ? v : 1;
    }
}

namespace FMODUnity
{
    [Serializable]
    public struct EventReference
    {
        public string Path;

        public EventReference(string path) { Path = path; }

        public bool IsNull => string.IsNullOrEmpty(Path);

        public override string ToString() => IsNull ? "(no event)" : Path;
    }

    public enum EmitterGameEvent
    {
        None,
        ObjectStart
    }

    public class StudioEventEmitter : Behaviour
    {
        public EventReference EventReference;
        public EmitterGameEvent PlayEvent;
        private FMOD.Studio.EventInstance instance;

        public FMOD.Studio.EventInstance EventInstance => instance ??= new FMOD.Studio.EventInstance(EventReference.ToString());

        public void Play() => EventInstance.start();
        public void Stop() => EventInstance.stop(FMOD.Studio.STOP_MODE.ALLOWFADEOUT);
        public bool IsPlaying() => EventInstance.playing;
        public void SetParameter(string name, float value) => EventInstance.setParameterByName(name, value);

        private void Start()
        {
            if (PlayEvent == EmitterGameEvent.ObjectStart) Play();
        }

        private void OnDestroy() => Stop();
    }

    public static class RuntimeManager
    {
        internal static readonly Dictionary<string, float> volumes = new Dictionary<string, float>();

        public static void PlayOneShot(EventReference eventReference, Vector3 position = default) =>
            Debug.Log($"[fmod] one-shot {eventReference} at {position}");

        public static FMOD.Studio.VCA GetVCA(string path) => new FMOD.Studio.VCA(path);

        internal static void Reset() => volumes.Clear();
    }
}
