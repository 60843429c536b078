// Stand-in for Master Audio (DarkTonic.MasterAudio): plain, the sound itself is the engine's; keeps which sounds play and which buses and playlists are muted.
using System.Collections.Generic;
using UnityEngine;

namespace DarkTonic.MasterAudio
{
    /// <summary>
    /// Records the sound calls. A played sound counts as playing until StopAllOfSound for its name (there
    /// are no clip lengths here); muting is kept by bus and by playlist name. Reset clears all three.
    /// </summary>
    public static class MasterAudio
    {
        static readonly List<string> playing = new List<string>();
        static readonly HashSet<string> mutedBuses = new HashSet<string>();
        static readonly HashSet<string> mutedPlaylists = new HashSet<string>();

        static MasterAudio() { EngineHost.OnReset(Clear); }

        static void Clear()
        {
            playing.Clear();
            mutedBuses.Clear();
            mutedPlaylists.Clear();
        }

        /// <summary>The sound group names playing, one entry per PlaySound, oldest first.</summary>
        public static IReadOnlyList<string> PlayingSounds { get { return playing; } }
        public static IReadOnlySet<string> MutedBuses { get { return mutedBuses; } }
        public static IReadOnlySet<string> MutedPlaylists { get { return mutedPlaylists; } }

        public static void PlaySound(string sType) { playing.Add(sType); }

        public static void StopAllOfSound(string sType) { playing.RemoveAll(s => s == sType); }

        public static void MuteBus(string busName) { mutedBuses.Add(busName); }

        /// <summary>Unmutes the bus; shouldCheckMute (recheck the groups' own mute and solo) has nothing to check here.</summary>
        public static void UnmuteBus(string busName, bool shouldCheckMute) { mutedBuses.Remove(busName); }

        public static void MutePlaylist(string playlistControllerName) { mutedPlaylists.Add(playlistControllerName); }

        public static void UnmutePlaylist(string playlistControllerName) { mutedPlaylists.Remove(playlistControllerName); }
    }
}
