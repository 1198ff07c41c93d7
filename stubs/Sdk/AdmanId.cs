// Stand-in for the audio-ad SDK's AdmanId type (named by src/Adman/AdmanTypeSource.cs); nothing uses it.
namespace Adman
{
    public class AdmanId
    {
    }
}
