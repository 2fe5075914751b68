/*
 * Platform contract for playing a named audio file and pausing playback.
 */
namespace IxriNor.Helpers.Dependency
{
    public interface AudioService
    {
        void PlayAudioFile(string fileName);

        void PauseAudioFile();
    }
}
