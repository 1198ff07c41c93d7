// Stand-in for the audio-ad SDK's UserId type (named by src/Adman/AdmanTypeSource.cs); nothing uses it.
namespace Adman
{
    public class UserId
    {
    }
}
