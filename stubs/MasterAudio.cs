// Stand-in for the audio kit. There is no sound device here: PlaySound plays nothing.
public class MasterAudio
{
    public static void PlaySound(string sType, float volumePercentage = 1f)
    {
    }
}

namespace DarkTonic.MasterAudio
{
}
