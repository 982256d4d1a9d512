// STAND-IN: a plain replacement for the CoreAudio wrapper of the Windows sound device, which is
// not here. It keeps each endpoint's mute state in memory so that GameView.SetMute runs; no sound
// device is touched.
using System.Collections.Generic;

namespace CoreAudio
{
    public enum EDataFlow
    {
        eRender,
        eCapture,
        eAll
    }

    public enum ERole
    {
        eConsole,
        eMultimedia,
        eCommunications
    }

    public class MMDeviceEnumerator
    {
        private static readonly Dictionary<string, MMDevice> devices = new Dictionary<string, MMDevice>();

        /// <summary>
        /// The same endpoint is handed out for the same flow and role, so its state outlives the
        /// enumerator, as a real device does.
        /// </summary>
        public MMDevice GetDefaultAudioEndpoint(EDataFlow dataFlow, ERole role)
        {
            string id = dataFlow + "/" + role;
            lock (devices)
            {
                MMDevice device;
                if (!devices.TryGetValue(id, out device))
                {
                    device = new MMDevice();
                    devices.Add(id, device);
                }
                return device;
            }
        }
    }

    public class MMDevice
    {
        internal MMDevice()
        {
            AudioEndpointVolume = new AudioEndpointVolume();
        }

        public AudioEndpointVolume AudioEndpointVolume { get; private set; }
    }

    public class AudioEndpointVolume
    {
        public bool Mute { get; set; }
    }
}
