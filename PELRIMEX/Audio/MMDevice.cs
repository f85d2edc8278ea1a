using PELRIMEX.Audio.Interfaces;

namespace PELRIMEX.Audio
{
    /// <summary>
    /// One audio endpoint device, as MMDeviceCollection hands it out.
    /// </summary>
    public class MMDevice
    {
        private readonly IMMDevice _RealDevice;

        internal MMDevice(IMMDevice realDevice)
        {
            _RealDevice = realDevice;
        }
    }
}
