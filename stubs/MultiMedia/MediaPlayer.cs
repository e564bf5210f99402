// Stand-in for the sound device: says what it would play.
using Obremex.CommonLib.App;

namespace Obremex.CommonLib.MultiMedia
{
    public class MediaPlayer
    {
        public static readonly MediaPlayer Instance = new MediaPlayer();

        public void OpenAndPlay(string path, bool loop)
        {
            Global.Tip = "播放提示音: " + path;
            Global.logs.AddInfo(Global.Tip);
        }
    }
}
