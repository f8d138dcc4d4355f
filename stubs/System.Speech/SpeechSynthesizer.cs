// Stand-in for System.Speech (Windows' speech synthesis, which Mono lacks): a synthesizer with no
// voice. It writes what it would say, and each pause, resume and cancel, to the standard output.
namespace System.Speech.Synthesis
{
    public enum VoiceGender
    {
        NotSet,
        Male,
        Female,
        Neutral
    }

    public sealed class SpeechSynthesizer
    {
        public void SelectVoiceByHints(VoiceGender gender)
        {
            Console.WriteLine("[speech] voice: " + gender);
        }

        public void SpeakAsync(string textToSpeak)
        {
            Console.WriteLine("[speech] say: " + textToSpeak);
        }

        public void Pause()
        {
            Console.WriteLine("[speech] pause");
        }

        public void Resume()
        {
            Console.WriteLine("[speech] resume");
        }

        public void SpeakAsyncCancelAll()
        {
            Console.WriteLine("[speech] cancel all");
        }
    }
}
