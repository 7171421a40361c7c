// Stand-in for Unity's art and sound: blank placeholders that keep their names and settings.
namespace UnityEngine
{
    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Component
    {
        public AudioClip clip;

        public void Play()
        {
        }

        public void PlayOneShot(AudioClip clip, float volumeScale = 1)
        {
        }
    }
}
