// Stand-in for the SoundManager sound asset, which no registry serves: its two volumes.
namespace DigitalRuby.SoundManagerNamespace
{
    public static class SoundManager
    {
        public static float SoundVolume = 1;
        public static float MusicVolume = 1;
    }
}
