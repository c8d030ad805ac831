// Stand-in for the CRIWARE ADX audio middleware (CriWare, CriWare.Assets). No sound leaves the
// machine: a player keeps its status, cue and volume where a caller can read them, and each start
// is written to Engine.Log (not echoed to the console). Written from the scripts' calls only.
using UnityEngine;

namespace CriWare
{
    /// <summary>A loaded cue sheet.</summary>
    public class CriAtomExAcb
    {
        public string Name { get; }
        public CriAtomExAcb(string name) { Name = name; }
    }

    public class CriAtomExPlayer
    {
        public enum Status { Stop, Playing }

        /// <summary>Host side: what the player holds.</summary>
        public Status PlayerStatus { get; private set; } = Status.Stop;
        public CriAtomExAcb Acb { get; private set; }
        public int CueId { get; private set; } = -1;
        public float Volume { get; private set; } = 1f;

        public void SetCue(CriAtomExAcb acb, int cueId)
        {
            Acb = acb;
            CueId = cueId;
        }

        public void SetVolume(float volume) => Volume = volume;

        public void Start()
        {
            PlayerStatus = Status.Playing;
            Engine.Log.Add($"CRI start: {Acb?.Name} cue {CueId} volume {Volume.ToString(System.Globalization.CultureInfo.InvariantCulture)}");
        }

        public void Stop() => PlayerStatus = Status.Stop;
    }
}

namespace CriWare.Assets
{
    /// <summary>A cue sheet asset; its Handle is the loaded sheet.</summary>
    public class CriAtomAcbAsset
    {
        public CriAtomExAcb Handle { get; }
        public bool Loaded { get; private set; }
        public CriAtomAcbAsset(string name) { Handle = new CriAtomExAcb(name); }
        public void LoadImmediate() => Loaded = true;
    }

    /// <summary>A value holding a cue sheet and a cue id; unset, it has no AcbAsset.</summary>
    public struct CriAtomCueReference
    {
        public CriAtomAcbAsset AcbAsset;
        public int CueId;
        public CriAtomCueReference(CriAtomAcbAsset acbAsset, int cueId)
        {
            AcbAsset = acbAsset;
            CueId = cueId;
        }
    }
}
